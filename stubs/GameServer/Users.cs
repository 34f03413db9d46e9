// Stand-in for the game server's user accounts: read from a JSON file at start (users.json beside
// the program, or --users FILE), then kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public class UserAccount
    {
        public int Id;
        public string Name;
        public string Password;
        public double Balance;
        public List<string> Rooms = new List<string>();
        public string Device = "D";   // "P" printer, "D" normal
        public int Timer = 2;         // 2 or 4
        public bool Expired;
        public bool AutoClaim;
    }

    /// <summary>
    /// The file is a JSON array of {"name","password","balance","rooms" (comma list),"device" ("P"/"D"),
    /// "timer" (2/4),"expired" (bool)}.
    /// </summary>
    public class UserStore
    {
        private readonly Dictionary<string, UserAccount> users = new Dictionary<string, UserAccount>(StringComparer.Ordinal);
        private int nextId = 1;

        public static UserStore Load(string file)
        {
            UserStore store = new UserStore();
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                foreach (JsonElement e in doc.RootElement.EnumerateArray())
                {
                    JsonElement v;
                    store.Add(e.GetProperty("name").GetString(),
                        e.GetProperty("password").GetString(),
                        e.TryGetProperty("balance", out v) ? v.GetDouble() : 0,
                        e.TryGetProperty("rooms", out v) ? v.GetString() : string.Empty,
                        e.TryGetProperty("device", out v) ? v.GetString() : "D",
                        e.TryGetProperty("timer", out v) ? v.GetInt32() : 2,
                        e.TryGetProperty("expired", out v) && v.GetBoolean());
                }
            }
            return store;
        }

        public UserAccount Find(string name)
        {
            UserAccount u;
            return name != null && users.TryGetValue(name, out u) ? u : null;
        }

        public UserAccount Add(string name, string password, double balance, string rooms, string device, int timer, bool expired)
        {
            UserAccount u = new UserAccount
            {
                Id = nextId++,
                Name = name,
                Password = password,
                Balance = balance,
                Rooms = (rooms ?? string.Empty).Split(',').Select(r => r.Trim()).Where(r => r.Length > 0).ToList(),
                Device = device,
                Timer = timer,
                Expired = expired
            };
            users.Add(name, u);
            return u;
        }
    }
}
