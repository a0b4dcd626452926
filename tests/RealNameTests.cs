// Job 2: the real-name check (RNAuthPopup) against the ID-check stand-in, and the anti-addiction login after it.
using UnityEngine;
using Xunit;

public class RealNameTests
{
    const string Popup = "StartView/RNAuthPopup";

    static GameHost.HostSession AtPopup(string dir = null)
    {
        var game = Play.Boot(dir);
        game.Run("click StartView/LoginBtn");
        return game;
    }

    [Fact]
    public void NonChineseNameOrMalformedNumberShowsTheFormatMessage_MismatchesShowTheirMessage_FourthLocksTheCheck()
    {
        var game = AtPopup();
        const string format = "tips \"你输入的信息格式有误，请检查后重新输入\"";
        Play.Auth(game, "Zhang San", Play.AdultId);
        Assert.Contains(format, game.Run("show " + Popup));
        Play.Auth(game, "张三", "11010519900307123");
        Assert.Contains(format, game.Run("show " + Popup));

        foreach (string wrong in new[] { "110105199003071238", "110105199003071230", "110105199003071238" })
        {
            Play.Auth(game, "张三", wrong);   // a wrong check digit
            string tips = game.Run("show " + Popup);
            Assert.Contains("tips \"你输入的信息不匹配，请检查后重新输入\"", tips);
            Assert.Contains("authBtn [button]", tips);
        }
        Play.Auth(game, "张三", "110105199003071231");
        string screen = game.Run("show " + Popup);
        Assert.Contains("tips \"输入信息不匹配次数过多，暂时禁止认证\"", screen);
        Assert.Contains("authBtn [button disabled]", screen);

        Assert.Contains("not active", Play.Auth(game, "张三", Play.AdultId));
        game.Run("wait 2");
        Assert.Equal("StartHere!!!", Engine.Scene);
    }

    [Fact]
    public void UnreachableOrFailingServiceShowsTheNetworkMessage_TheButtonStaysUsable()
    {
        string dir = Play.NewDataDir();   // the ID-check stand-in is up
        string host = System.Environment.GetEnvironmentVariable("IDCHECK_HOST");
        try
        {
            foreach (string wrong in new[] { "http://127.0.0.1:1", host + "/missing" })
            {
                System.Environment.SetEnvironmentVariable("IDCHECK_HOST", wrong);
                var game = AtPopup(dir);
                Play.Auth(game, "张三", Play.AdultId);
                string screen = game.Run("show " + Popup);
                Assert.Contains("tips \"获取认证信息失败，请检查网络后重试\"", screen);
                Assert.Contains("authBtn [button]", screen);
            }
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("IDCHECK_HOST", host);
        }
    }

    [Fact]
    public void MinorIsRefusedByAntiAddiction_AlsoOnTheNextStart()
    {
        string dir = Play.NewDataDir();
        var game = AtPopup(dir);
        Play.Auth(game, "李四", "110105201506101233");
        game.Run("wait 2");
        Assert.Equal("StartHere!!!", Engine.Scene);
        Assert.InRange(PlayerPrefs.GetInt(PlayerPrefs.GetString("UserId", ""), -1), 1, 3);

        game = Play.Boot(dir);
        game.Run("wait 2");
        Assert.Equal("StartHere!!!", Engine.Scene);
        Assert.DoesNotContain("RNAuthPopup", game.Run("show StartView"));
    }
}
