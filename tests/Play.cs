// Plays the game through the host as a player does: a fresh data folder, the ID-check stand-in
// on this machine, login and the real-name check with an adult's ID number, then "Main".
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameHost;
using ZalviRix;

public static class Play
{
    public const string AdultId = "110105199003071239";
    public const string Me = "MainCanvas/Panel/MePanel/";
    public const string Info = "MainCanvas/InfoPanel/";
    public const string Popup = Info + "BuildingPopup/";
    public const string Infos = "MainCanvas/Infos";

    public static GameManager Gm { get { return GameManager.Instance; } }

    static Play()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string port = ((IPEndPoint)probe.LocalEndpoint).Port.ToString();
        probe.Stop();
        Environment.SetEnvironmentVariable("IDCHECK_PORT", port);
        Environment.SetEnvironmentVariable("IDCHECK_HOST", "http://127.0.0.1:" + port);
        new Thread(() => IdCheck.Program.Main(new string[0])) { IsBackground = true }.Start();
        Thread.Sleep(300);
    }

    public static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>The boot scene of a fresh install, the login button not yet pressed.</summary>
    public static HostSession Boot(string dataDir = null)
    {
        return HostSession.Start(dataDir ?? NewDataDir());
    }

    /// <summary>Logs in, passes the real-name check (first time) and enters "Main".</summary>
    public static HostSession Enter(string dataDir = null)
    {
        var game = Boot(dataDir);
        game.Run("click StartView/LoginBtn");
        Auth(game, "张三", AdultId);
        game.Run("wait 2");
        return game;
    }

    /// <summary>The host path of the map's building of this key.</summary>
    public static string Building(BuildingNameType key)
    {
        return "MapManager/BuildingArea/BuildingOfSpriteType(Clone)[" + PoolManager.Instance.buildingControllers.FindIndex(b => b.building.buildingKey == key) + "]";
    }

    /// <summary>Builds the map's building of this key (level 1) and returns its host path.</summary>
    public static string Built(BuildingNameType key)
    {
        var building = DataManager.Instance.FindTargetBuildingFromKey(key);
        building.buildingState = BuildingState.Unlocked;
        building.buildingLevel = 1;
        PoolManager.Instance.GetBuildingCtrlByKey(key).UpdateState();
        return Building(key);
    }

    /// <summary>The screen under a path (a trailing slash left out).</summary>
    public static string Show(HostSession game, string path)
    {
        return game.Run("show " + path.TrimEnd('/'));
    }

    /// <summary>Presses the dialogue's Continue while it shows; returns what was said.</summary>
    public static string Talk(HostSession game)
    {
        string said = "";
        while (UnityEngine.GameObject.Find("Dialogue Manager").transform.Find("Continue").gameObject.activeSelf)
            said += game.Run("click Dialogue Manager/Continue");
        return said + game.Run("wait 0.5");
    }

    /// <summary>Every day bought and no stamina left: the home building offers the chapter's end (the screen of its page).</summary>
    public static string OpenChapterEnd(HostSession game)
    {
        GameManager.Instance.currentConsumeIndex = GameManager.Instance.consumeLightList.Count;
        GameManager.Instance.Oppos = 0;
        game.Run("tap " + Building(BuildingNameType.ZIZHAI));
        game.Run("toggle " + Popup + "SwitchBtns/ChapterEndToggle on");
        return game.Run("show " + Popup + "Panel");
    }

    /// <summary>The prologue's end as the game plays it: the end button, the popup's path animation, its next button.</summary>
    public static void NextChapter(HostSession game)
    {
        OpenChapterEnd(game);
        game.Run("click " + Popup + "Panel/ChapterEndPanel/endBtn");
        game.Run("wait 3");
        game.Run("click " + Info + "ChapterEndPopup/toNextBtn");
        game.Run("wait 2");
    }

    public static string Auth(HostSession game, string name, string id)
    {
        game.Run("type StartView/RNAuthPopup/realName " + name);
        game.Run("type StartView/RNAuthPopup/cardNo " + id);
        return game.Run("click StartView/RNAuthPopup/authBtn");
    }
}
