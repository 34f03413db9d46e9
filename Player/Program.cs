using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: builds in code what the engine's scenes would hold, loads the boot scene and runs the
/// player loop on the commands read from standard input. Settings come from the environment:
/// SFS_HOST, SFS_PORT, WWW_BASE, PLAYERPREFS_FILE, APP_VERSION, PRINTER_FILE, BULLETIN_URL, UPDATE_URL.
/// </summary>
static partial class Program
{
    /// <summary>
    /// The rooms the client knows (LoginController.OnRoomJoined): one lobby tile each.
    /// </summary>
    static readonly string[] Rooms = { "TC1", "STW1", "DC1", "JJ1", "JJ2", "RT5", "RT6", "AB1", "ABC1", "ABSS1", "FC1", "SC1", "TFC1", "TWC1", "STW12", "STW10", "HR1", "STW12_2" };

    static void Main()
    {
        SceneManager.Register("boot", BuildBoot);
        SceneManager.Register("wheel", BuildWheel);
        RegisterGameScenes();
        SceneManager.LoadScene("boot");
        Player.Run(Console.In);
    }

    static string Setting(string name, string fallback)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? fallback : value;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    static void BuildBoot()
    {
        Loader loader = Add<Loader>("Loader");
        loader.gameObject.AddComponent<Canvas>();
        loader.updatePanel.url = Setting("UPDATE_URL", "https://updates.example/update.exe");
    }

    static void BuildWheel()
    {
        Add<Aptitude.GameController>("Main Camera");
        Add<GameManager>("Canvas").gameObject.AddComponent<Canvas>();
        SFSConnect(Add<Aptitude.SFSConnect>("SFSConnect"));
        Add<AudioManager>("AudioManager");

        UIManager ui = Add<UIManager>("UIManager");
        ui.updateDialog.AddComponent<UpdateDialog>().url = Setting("UPDATE_URL", "https://updates.example/update.exe");
        BulletinBoard board = ui.bulletinBoard.AddComponent<BulletinBoard>();
        board.url = Setting("BULLETIN_URL", "https://bulletin.example/bulletin");
        board.text = Add<Text>("message", board.transform);
        board.gameObject.AddComponent<CanvasGroup>();
        ui.lobby = BuildLobby(ui.transform);
        // Saved on, as a new Toggle is: UIManager pairs Print with the opposite of this box on load,
        // so with it off Print could never come on and a printer device would print no ticket.
        ui.header.printCheckBox.isOn = true;
        BuildTickets(ui);
    }

    static void SFSConnect(Aptitude.SFSConnect connect)
    {
        connect.host = Setting("SFS_HOST", "127.0.0.1");
        connect.port = int.Parse(Setting("SFS_PORT", "9933"));
    }

    /// <summary>
    /// The lobby: one tab holding a tile per room, each named after its room and with index 18, the
    /// index LobbyCS.OnClickGame joins a room for. It starts hidden, so LobbyCS.Start runs when the
    /// lobby first opens, after the login has assigned the games.
    /// </summary>
    static GameObject BuildLobby(Transform parent)
    {
        GameObject lobby = new GameObject("lobby");
        lobby.transform.SetParent(parent);
        lobby.isPlaceholder = true;
        lobby.SetActive(false);
        LobbyCS lobbyCS = lobby.AddComponent<LobbyCS>();
        GameTab tab = Add<GameTab>("tab1", lobby.transform);
        tab.gameButtons = Rooms.Select(room =>
        {
            ImageHover tile = Add<Image>(room, tab.transform).gameObject.AddComponent<ImageHover>();
            tile.gameName = room;
            tile.index = 18;
            return tile;
        }).ToArray();
        lobbyCS.showTutorial = true;
        lobbyCS.tabs = new[] { tab.gameObject };
        lobbyCS.gameButtons = tab.gameButtons.Select(tile => tile.gameObject).ToArray();
        return lobby;
    }
}
