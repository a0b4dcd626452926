// Jobs 17 and 18: the end of a chapter on the home building (next chapter, replay, the day-8 ad) and the endings.
using elmeria;
using UnityEngine;
using Xunit;
using ZalviRix;
using static Play;

public class ChapterTests
{
    const string EndPage = Popup + "Panel/ChapterEndPanel/";

    [Fact]
    public void PrologueEnds_TheNextButtonStartsChapterOneWithItsBuildingsDaysAndSave()
    {
        var game = Play.Enter();
        Gm.Coins = 35;
        string page = OpenChapterEnd(game);
        Assert.Contains("endText \"结束本章\"", page);
        Assert.DoesNotContain("adsBtn", page);                   // no day-8 ad in the prologue
        game.Run("click " + EndPage + "endBtn");
        string popup = game.Run("show MainCanvas/InfoPanel/ChapterEndPopup");
        Assert.Contains("chapterNow \"序\"", popup);
        Assert.Contains("chapterNext \"1\"", popup);
        Assert.DoesNotContain("toNextBtn", popup);               // shown once the head has walked its path
        game.Run("wait 3");
        Assert.Contains("toNextBtn [button]", game.Run("show MainCanvas/InfoPanel/ChapterEndPopup"));

        game.Run("click MainCanvas/InfoPanel/ChapterEndPopup/toNextBtn");
        game.Run("wait 2");
        Assert.Equal("Main", Engine.Scene);
        Assert.Equal(1, LevelManager.Instance.CurrentLevel);
        Assert.Contains("Value \"第一章\"", game.Run("show MainCanvas/Panel/MePanel/Top"));
        Assert.Contains("{FRIEND1 Not_Unlocked lv0}", game.Run("show MapManager"));
        Assert.Equal(0, Gm.Coins);
        Assert.Equal(3, Gm.Oppos);
        Assert.Equal(new double[] { 30, 60, 120, 240, 480, 960 }, Gm.consumeLightList);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelSavedES3"));
        Assert.Equal(1, PlayerPrefs.GetInt("GameSavedES3"));
    }

    [Fact]
    public void AChapterGoesOnWhenItsTargetIsMetOrFreedom()
    {
        var game = Play.Enter();
        LevelManager.Instance.CurrentLevel = 4;
        Gm.SetTarget(ChapTarget.Freedom);
        OpenChapterEnd(game);
        game.Run("click " + EndPage + "endBtn");
        string popup = game.Run("show MainCanvas/InfoPanel/ChapterEndPopup");
        Assert.Contains("chapterNow \"4\"", popup);
        Assert.Contains("chapterNext \"终\"", popup);

        LevelManager.Instance.CurrentLevel = 2;
        Gm.chapTarget = ChapTarget.Love;
        Gm.hasGot = true;
        OpenChapterEnd(game);
        game.Run("click " + EndPage + "endBtn");
        Assert.Contains("chapterNext \"3\"", game.Run("show MainCanvas/InfoPanel/ChapterEndPopup"));
        Assert.Contains("ChapterReplayPopup (inactive)", game.Run("show MainCanvas/InfoPanel/ChapterReplayPopup"));
    }

    [Fact]
    public void TargetNotMet_Day8AdGivesThreeStamina_ReplayLoadsTheChapterSave()
    {
        var game = Play.Enter();
        NextChapter(game);
        Talk(game);                                              // "gameTarget_phrase" opens chapter 1
        Gm.Coins = 500;
        string page = OpenChapterEnd(game);
        Assert.Contains("adsBtn [button]", page);
        game.Run("click " + EndPage + "Ads/adsBtn");             // the reward ad: a day 8 with 3 more stamina
        Assert.Equal(3, Gm.Oppos);
        Assert.True(Gm.isInDay8);
        game.Run("tap " + Play.Building(BuildingNameType.ZIZHAI));
        game.Run("toggle " + Popup + "SwitchBtns/ChapterEndToggle on");
        Assert.DoesNotContain("adsBtn", game.Run("show " + Popup + "Panel"));

        game.Run("click " + EndPage + "endBtn");                 // no target chosen: the chapter is played again
        Assert.Contains("replayBtn [button]", game.Run("show MainCanvas/InfoPanel/ChapterReplayPopup"));
        game.Run("click MainCanvas/InfoPanel/ChapterReplayPopup/replayBtn");
        game.Run("wait 2");
        Assert.Equal(1, LevelManager.Instance.CurrentLevel);
        Assert.Equal(0, Gm.Coins);
        Assert.Equal(3, Gm.Oppos);
        Assert.Equal(0, Gm.currentConsumeIndex);
        Assert.False(Gm.isInDay8);
        Assert.Contains("Value \"第一章\"", game.Run("show MainCanvas/Panel/MePanel/Top"));
    }

    [Fact]
    public void FinalChoiceEndsTheGame_EndingPopupReplayStartsANewGame()
    {
        var game = Play.Boot();
        DataManager.Instance.basicConfigure.initialLevel = 5;   // start in the last chapter, as the test tool does
        game.Run("click StartView/LoginBtn");
        Play.Auth(game, "张三", Play.AdultId);
        game.Run("wait 2");
        DataManager.Instance.basicConfigure.initialLevel = 0;
        game.Run("tap " + Play.Building(BuildingNameType.ZIZHAI));
        game.Run("click " + Popup + "Panel/randomThingPanel_new/randomThingBtn");
        game.Run("toggle " + Popup + "Panel/randomThingPanel_new/randomThing/optionParent/0/optionToggle on");
        game.Run("click " + Popup + "Panel/randomThingPanel_new/randomThing/confirmBtn");
        Talk(game);
        string ending = game.Run("show MainCanvas/EndingPopup");
        Assert.Contains("endingPaint <ending_ending_free>", ending);
        Assert.Contains("achName \"自由之身\"", ending);
        Assert.True(DataManager.Instance.GetAchievementByKey("ending_free").IsActive);

        DataManager.Instance.AddPeopleHeart("sister");
        Gm.Coins = 50;
        double coinsTotal = Gm.CoinsTotalGet;
        int dialoguesSeen = Gm.lookDialogueDic.Count;
        game.Run("click MainCanvas/EndingPopup/replayBtn");
        Assert.Equal(0, PlayerPrefs.GetInt("GameSavedES3"));
        Assert.Equal(0, PlayerPrefs.GetInt("LevelSavedES3"));
        game.Run("wait 2");
        Assert.Equal("Main", Engine.Scene);                      // a new game, at the prologue
        Assert.Equal(0, LevelManager.Instance.CurrentLevel);
        Assert.True(DataManager.Instance.GetAchievementByKey("ending_free").IsActive);   // the achievements stay
        Assert.Equal(coinsTotal, Gm.CoinsTotalGet);
        Assert.Equal(dialoguesSeen, Gm.lookDialogueDic.Count);
        Assert.False(Gm.endingAchPair.Key);
        Assert.Equal(CurrentRTType.Show, DataManager.Instance.GetRandomthingByKey("final_choice").currentRTType);
    }

    [Fact]
    public void LastChapterEndsWithoutAnEnding_ShownAgainAfterARestart()
    {
        string dir = Play.NewDataDir();
        var game = Play.Enter(dir);
        LevelManager.Instance.CurrentLevel = 5;
        Assert.Contains("endText \"结束\"", OpenChapterEnd(game));
        game.Run("click " + EndPage + "endBtn");
        string ending = game.Run("show MainCanvas/EndingPopup");
        Assert.Contains("endingPaint <ending_Nothing>", ending);
        Assert.DoesNotContain("achName", ending);

        game = Play.Boot(dir);
        game.Run("wait 2");
        Assert.Contains("replayBtn [button]", game.Run("show MainCanvas/EndingPopup"));
    }
}
