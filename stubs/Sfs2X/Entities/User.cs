// Stand-in for the Sfs2X client library's users and rooms (Sfs2X.Entities): User, SFSUser, Room,
// SFSRoom and the client's user list.
using System.Collections.Generic;

namespace Sfs2X.Entities
{
    /// <summary>
    /// Carries only id, name and IsItMe; the library's User also has user variables, player ids and
    /// privilege data.
    /// </summary>
    public interface User
    {
        int Id { get; }
        string Name { get; }
        bool IsItMe { get; }
    }

    public class SFSUser : User
    {
        public int Id { get; private set; }
        public string Name { get; private set; }
        public bool IsItMe { get; internal set; }

        public SFSUser(int id, string name)
        {
            Id = id;
            Name = name;
        }
    }

    public interface Room
    {
        int Id { get; }
        string Name { get; }
    }

    public class SFSRoom : Room
    {
        public int Id { get; private set; }
        public string Name { get; private set; }

        public SFSRoom(int id, string name)
        {
            Id = id;
            Name = name;
        }
    }

    /// <summary>The users the client has heard of (itself after login, users leaving rooms).</summary>
    public class SFSUserManager
    {
        private readonly Dictionary<int, User> users = new Dictionary<int, User>();

        public User GetUserById(int id)
        {
            lock (users)
            {
                User u;
                return users.TryGetValue(id, out u) ? u : null;
            }
        }

        public User GetUserByName(string name)
        {
            lock (users)
            {
                foreach (User u in users.Values)
                    if (u.Name == name) return u;
                return null;
            }
        }

        public int UserCount
        {
            get { lock (users) return users.Count; }
        }

        internal void AddUser(User user)
        {
            lock (users) users[user.Id] = user;
        }

        internal void Clear()
        {
            lock (users) users.Clear();
        }
    }
}
