using Xunit;
using ZalviRix;

public class StartTests
{
    [Fact]
    public void NewPlayerLogsInPassesRealNameCheckAndReachesMain_ReturningPlayerGoesStraightIn()
    {
        string dir = Play.NewDataDir();
        var game = Play.Boot(dir);
        Assert.Contains("LoginBtn [button]", game.Run("show StartView"));

        game.Run("click StartView/LoginBtn");
        Assert.Contains("RNAuthPopup", game.Run("show StartView"));
        Play.Auth(game, "张三", Play.AdultId);
        game.Run("wait 2");
        Assert.Equal("Main", UnityEngine.Engine.Scene);
        Assert.Equal(4, UnityEngine.PlayerPrefs.GetInt(UnityEngine.PlayerPrefs.GetString("UserId", ""), -1));   // an adult
        string screen = game.Run("show MainCanvas");
        Assert.Contains("序章", screen);

        game = Play.Boot(dir);
        game.Run("wait 2");
        Assert.Equal("Main", UnityEngine.Engine.Scene);
        Assert.Equal(0, LevelManager.Instance.CurrentLevel);
        Assert.Equal(0f, LoadingManager.Instance.GetComponent<UnityEngine.CanvasGroup>().alpha);

        game.Run("click MainCanvas/Panel/MePanel/Top/SettingBtn");
        game.Run("click MainCanvas/InfoPanel/SettingPopup/logoutBtn");
        game.Run("wait 1");
        Assert.Contains("LoginBtn [button]", game.Run("show StartView"));
        game.Run("click StartView/LoginBtn");
        game.Run("wait 2");
        Assert.Equal("Main", UnityEngine.Engine.Scene);
    }
}
