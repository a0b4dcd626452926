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

    public static string Auth(HostSession game, string name, string id)
    {
        game.Run("type StartView/RNAuthPopup/realName " + name);
        game.Run("type StartView/RNAuthPopup/cardNo " + id);
        return game.Run("click StartView/RNAuthPopup/authBtn");
    }
}
