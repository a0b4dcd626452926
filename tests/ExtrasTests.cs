using System;
using GameHost;
using UnityEngine;
using Xunit;
using ZalviRix;
using static Play;

// Achievements, offline gain, the income buff ad, settings, the test tools, TapTap Moment and sound (jobs 20-24, 28, 29).
public class ExtrasTests
{

    static AchievementSO Ach(string key) { return DataManager.Instance.GetAchievementByKey(key); }

    // A game whose sister's house is built: 1 coin a second.
    static HostSession EnterWithIncome(string dir)
    {
        var game = Play.Enter(dir);
        Gm.Coins = 100;
        game.Run("click " + Me + "ClickBtn");   // the sister's house is offered
        game.Run("tap " + Play.Building(BuildingNameType.SISTER));
        game.Run("click " + Info + "BuildingPopup/Panel/BuildingPanel/LevelUpBtn");
        Assert.Equal(1, Gm.CoinsPerSecond);
        return game;
    }

    static void LeftAgo(double seconds)
    {
        PlayerPrefs.SetString("lastOffline", DateTime.Now.AddSeconds(-seconds).ToBinary().ToString());
    }

    [Fact]
    public void CoinAchievementRaisesClickValueReachesTapTapOutlivesRestartAndIsListedFromSettings()
    {
        string dir = Play.NewDataDir();
        var game = Play.Enter(dir);
        Gm.Coins = 99;
        Assert.Contains("[TapTap] achievement reached: coin_1", game.Run("click " + Me + "ClickBtn"));
        Assert.Equal(Gm._coinsPerClick + 1, Gm.CoinsPerClick);
        Assert.Contains("achievement page: 1 reached: coin_1", game.Run("click " + Me + "Top/AchBtn"));
        Gm.PropA = 5;                   // 多愁善感 unlocks and is saved
        Gm.TrainingTimes = 3;

        game = Play.Boot(dir);
        game.Run("wait 2");
        Assert.True(Ach("coin_1").IsActive);
        Assert.True(Ach("prop_a").IsActive);              // loading the counters saves nothing over the list
        Assert.Equal(3, Gm.TrainingTimes);
        Assert.Equal(Gm._coinsPerClick + 1, Gm.CoinsPerClick);
        game.Run("click " + Me + "Top/SettingBtn");
        game.Run("click " + Info + "SettingPopup/achievementBtn");
        string screen = game.Run("show MainCanvas/InfoPanel");
        Assert.DoesNotContain("SettingPopup", screen);
        Assert.Contains("nameText \"富甲一方\"", screen);   // the next coin step
        Assert.Contains("advanceProgress \"2/2\"", screen);
        Assert.Contains("progressText \"5/5\"", screen);   // 多愁善感 as it was
        game.Run("click " + Info + "AchievementPopup/closeBtn");
        Assert.Contains("AchievementPopup (inactive)", game.Run("show " + Info + "AchievementPopup"));
    }

    [Fact]
    public void CounterAchievementsUnlockAtTheirThresholdsOnTheirOwnListenerTypes()
    {
        Play.Enter();
        var gm = Gm;
        gm.WorkTimes = 2;
        Assert.False(Ach("work_3").IsActive);
        Assert.Equal(2, Ach("work_3").progressValue);
        gm.WorkTimes = 3;
        gm.TrainingTimes = 3;
        gm.MagicResolveTimes = 1;
        gm.PropA = 5;
        foreach (string key in new[] { "work_3", "training_3", "magic_resolve", "prop_a" })
            Assert.True(Ach(key).IsActive, key);
        Assert.False(Ach("cash_has").IsActive);
        Assert.Equal(35, AchievementManager.Instance.GetRealData(30, AchievementEffectType.WorkGain));
        Assert.Equal(1, AchievementManager.Instance.GetRealData(0, AchievementEffectType.BuyBookAllProp));
    }

    [Fact]
    public void RestartAfterTenMinutesAwayPaysTheTimeAwayAndThePopupsAdDoublesIt()
    {
        string dir = Play.NewDataDir();
        EnterWithIncome(dir);
        double saved = Gm.Coins;
        LeftAgo(600);
        var game = Play.Boot(dir);
        game.Run("wait 2");
        double gain = OfflineManager.Instance.currentOfflineGain;
        Assert.InRange(gain, 600, 601);
        Assert.InRange(Gm.Coins - saved, 600, 604);
        Assert.Contains("offlineGain \"6.0百\"", game.Run("show " + Info + "OfflineGainPopup"));

        double before = Gm.Coins;
        Assert.Contains("verify:True", game.Run("click " + Info + "OfflineGainPopup/adsGainBtn"));
        Assert.Equal(before + gain, Gm.Coins, 3);
        Assert.Contains("OfflineGainPopup (inactive)", game.Run("show " + Info + "OfflineGainPopup"));
    }

    [Fact]
    public void ResumingPaysShortAbsencesWithoutPopupAndCapsLongOnesAtTheLimit()
    {
        var game = EnterWithIncome(Play.NewDataDir());
        double before = Gm.Coins;
        LeftAgo(200);
        game.Run("pause");
        game.Run("resume");
        Assert.InRange(Gm.Coins - before, 200, 201);
        Assert.Contains("OfflineGainPopup (inactive)", game.Run("show " + Info + "OfflineGainPopup"));

        before = Gm.Coins;
        LeftAgo(5000);
        game.Run("resume");
        Assert.Equal(before + 1800, Gm.Coins, 3);
        Assert.Contains("offlineGain \"18.0百\"", game.Run("show " + Info + "OfflineGainPopup"));
        game.Run("click " + Info + "OfflineGainPopup/closeBtn");
        Assert.Equal(before + 1800, Gm.Coins, 3);
    }

    [Fact]
    public void MoviePlaceAdDoublesIncomeForItsTimeWithCountdownThenIsOfferedAgain()
    {
        var game = Play.Enter();
        game.Run("click " + Me + "Test/OpenAll");
        game.Run("wait 2");
        var movie = PoolManager.Instance.GetBuildingCtrlByKey(BuildingNameType.MOVIE_PLACE);
        Assert.True(movie.adsTips.activeInHierarchy);
        double income = Gm.CoinsPerSecond;
        Assert.Contains("BuffTips (inactive)", game.Run("show " + Me + "Top/BuffTips"));
        game.Run("tap " + Play.Building(BuildingNameType.MOVIE_PLACE));
        Assert.Contains("GainBuffToggle [on]", game.Run("show " + Info + "BuildingPopup"));
        game.Run("click " + Info + "BuildingPopup/Panel/GainBuffPanel/adsBtn");
        game.Run("wait 1.2");
        Assert.Equal(2 * income, Gm.CoinsPerSecond);
        Assert.False(movie.tips.activeInHierarchy);
        string tips = game.Run("show " + Me + "Top/BuffTips");
        Assert.Contains("BuffRate \"x2\"", tips);
        Assert.Contains("BuffTime \"30秒\"", tips);

        Gm.buffStartTime = Gm.buffStartTime.AddSeconds(-31);
        game.Run("wait 1.2");
        Assert.Equal(income, Gm.CoinsPerSecond);
        Assert.Contains("BuffTips (inactive)", game.Run("show " + Me + "Top/BuffTips"));
        Assert.False(Gm.isOfferBuffAds);

        Gm.buffStartTime = Gm.buffStartTime.AddSeconds(-30);
        game.Run("wait 1.2");
        Assert.True(movie.adsTips.activeInHierarchy);
    }

    [Fact]
    public void SettingsMuteAndSaveSoundReplayTheChapterCloseAndLogOut()
    {
        string dir = Play.NewDataDir();
        var game = Play.Enter(dir);
        const string S = Info + "SettingPopup/";
        string click = game.Run("click " + Me + "Top/SettingBtn");
        Assert.Contains("[FMOD] start event:/ui/ui_click_papers", click);
        Assert.DoesNotContain("bgmIdx", click);   // opening leaves the music alone
        game.Run("toggle " + S + "soundEffect off");
        Assert.Contains("[FMOD] stop event:/bgm/bgmMaster", game.Run("toggle " + S + "soundMusic off"));
        Assert.DoesNotContain("[FMOD]", game.Run("click " + S + "closeBtn"));
        Assert.Contains("SettingPopup (inactive)", game.Run("show " + Info + "SettingPopup"));

        game = Play.Boot(dir);
        string start = game.Run("wait 2");
        Assert.True(AudioManager.Instance.isSoundEffectMute && AudioManager.Instance.isSoundMusicMute);
        Assert.DoesNotContain("[FMOD]", start + game.Run("click " + Me + "Top/SettingBtn"));
        string screen = game.Run("show " + Info + "SettingPopup");
        Assert.Contains("soundEffect [off]", screen);
        Assert.Contains("soundMusic [off]", screen);
        AudioManager.Instance.SetDayNight(2);   // night falls while the music is off
        string music = game.Run("toggle " + S + "soundMusic on");
        Assert.Contains("[FMOD] play event:/bgm/bgmMaster", music);
        Assert.Contains("[FMOD] event:/bgm/bgmMaster dayNight=2", music);

        Gm.Coins = 500;
        game.Run("click " + S + "replayBtn");
        game.Run("wait 1");
        Assert.Equal(0, Gm.Coins);
        Assert.Equal("Main", Engine.Scene);

        game.Run("click " + Me + "Top/SettingBtn");
        game.Run("click " + S + "logoutBtn");
        game.Run("wait 1");
        Assert.Equal("StartHere!!!", Engine.Scene);
        Assert.Contains("LoginBtn [button]", game.Run("show StartView"));
    }

    [Fact]
    public void TestToolsSetValuesAndMagicsReopenTheChapterAndClearTheCacheIntoAChosenChapter()
    {
        var game = Play.Enter();
        const string T = Info + "TestPopup/";
        game.Run("click " + Me + "Test/TestBtn");
        Assert.Contains("magicName \"嘴炮魔法\"", game.Run("show " + Info + "TestPopup"));
        foreach (var (field, value) in new[] { ("coin", "500"), ("cash", "40"), ("gx", "5"), ("time", "7") })
        {
            game.Run("type " + T + field + "Inout " + value);
            game.Run("click " + T + field + "Btn");
        }
        game.Run("toggle " + T + "Magics/Magic0 on");
        var gm = Gm;
        Assert.Equal((500.0, 40, 5, 7), (gm.Coins, gm.Cash, gm.PropA, gm.Oppos));
        Assert.True(DataManager.Instance.allMagicList[0].IsActive);
        Assert.Contains("Value \"40\"", game.Run("show " + Me + "Top/Core/Cash"));

        game.Run("toggle " + Me + "Test/TestToggle on");
        Assert.Equal(1001, gm.CoinsPerClick);   // coin_1 came with the 500 coins
        Assert.Contains("bgmIdx=1", game.Run("click " + Me + "Test/SwitchMusic"));

        game.Run("click " + Me + "Test/ReopenBtn");
        game.Run("wait 1");
        gm = Gm;
        Assert.Equal((0.0, 0, 3), (gm.Coins, gm.PropA, gm.Oppos));

        game.Run("type " + Me + "Test/ClearCacheBtn/InputField 2");
        game.Run("click " + Me + "Test/ClearCacheBtn");
        game.Run("wait 1");
        Assert.Equal("StartHere!!!", Engine.Scene);
        Play.Auth(game, "张三", Play.AdultId);
        game.Run("wait 2");
        Assert.Equal(2, LevelManager.Instance.CurrentLevel);
        Assert.Equal(2, AudioManager.Instance.currentMuxicIdx);   // the chapter's music
        Assert.Contains("第二章", game.Run("show " + Me + "Top/Core/Oppo/Chapter"));
    }

    [Fact]
    public void MomentNewsShowsTheRedPoint_TheButtonHidesItAndOpensTheCommunityPage()
    {
        var game = Play.Enter();
        string redPoint = Me + "Top/MomentBtn/RedPoint";
        Assert.Contains("RedPoint (inactive)", game.Run("show " + redPoint));
        Environment.SetEnvironmentVariable("TAPTAP_MOMENT_UNREAD", "2");
        try { game.Run("wait 61"); }   // the notification fetch finds two unread
        finally { Environment.SetEnvironmentVariable("TAPTAP_MOMENT_UNREAD", null); }
        Assert.Contains("RedPoint <redPoint>", game.Run("show " + redPoint));
        string output = game.Run("click " + Me + "Top/MomentBtn");
        Assert.Contains("[TapTap] Moment page opened", output);
        Assert.Contains("[FMOD] start event:/ui/ui_click_papers", output);
        // the music pauses while the page is open and plays again on return
        int stop = output.IndexOf("[FMOD] stop event:/bgm/bgmMaster");
        Assert.True(stop >= 0 && output.IndexOf("[FMOD] play event:/bgm/bgmMaster", stop) > stop, output);
        Assert.Contains("RedPoint (inactive)", game.Run("show " + redPoint));
    }

    [Fact]
    public void MusicPlaysTheChaptersTrackAndUiSoundsPlay()
    {
        var game = Play.Enter();
        var emitter = AudioManager.Instance.GetComponent<FMODUnity.StudioEventEmitter>();
        Assert.True(emitter.IsPlaying());
        Assert.Equal(0, AudioManager.Instance.currentMuxicIdx);
        string tap = game.Run("tap " + Play.Building(BuildingNameType.ZIZHAI));
        Assert.Contains("[FMOD] start event:/ui/ui_click_common", tap);
        Assert.Contains("[FMOD] release event:/ui/ui_click_common", tap);
        Assert.Contains("[FMOD] start event:/ui/ui_click_close", game.Run("click " + Info + "BuildingPopup/CloseBtn"));
    }
}
