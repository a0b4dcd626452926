using System.Collections.Generic;
using elmeria;
using GameHost;
using UnityEngine;
using Xunit;
using ZalviRix;

// The prototype scenes: HomeCtrl's scene (--scene Home), the elmeria loop ("Demo") and the dialogue test.
public class PrototypeTests
{
    const string Page = "Demo/RandomThingPage";
    const string Work = "click Demo/MainPage/Work/WorkPanel/";

    private static HostSession Demo()
    {
        var game = HostSession.Start(Play.NewDataDir(), "Home");
        Assert.Contains("demoBtn [button]", game.Run("show Home"));
        game.Run("click Home/demoBtn");
        game.Run("wait 0.1");
        return game;
    }

    private static string Option(int i)
    {
        return Page + "/optionParent/optionItem(Clone)[" + i + "]";
    }

    // The boring button draws one of WorkCtrl's events: narrowed to one key to draw that event.
    private static void Draw(HostSession game, string key)
    {
        Object.FindObjectOfType<WorkCtrl>().randomThingKeyList = new List<string> { key };
        game.Run(Work + "boringBtn");
    }

    // What the loop posts for the info panel (the retry message, the ending).
    private class Posted : IListener
    {
        public readonly List<string> Texts = new List<string>();
        public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null) { Texts.Add(((PassString)param).value); }
    }

    [Fact]
    public void QueuedEventShowsOptionsWithConditionsCostsAndGains_ChoosingOneAppliesItAndEndsTheMission()
    {
        var game = Demo();
        string screen = game.Run("show Demo");
        Assert.Contains("timeText \"时间 ： 12\"", screen);
        Assert.Contains("descText \"完成第一章主线事件\"", screen);
        Assert.Contains("randomThingTab [off]", screen);   // the mission's event is queued

        game.Run("toggle Demo/Bottom/randomThingTab on");
        screen = game.Run("show " + Page);
        Assert.Contains("descText \"新的一周开始了，先做点什么吧。\"", screen);
        Assert.Contains("\"晨跑锻炼（消耗：2时间 耐力 +2 ）\" [button]", screen);
        Assert.Contains("\"去图书馆（需要：耐力>1 ）\" [button disabled]", screen);
        Assert.Contains("\"约女1出门（消耗：1时间 10金钱 <color=blue>女1</color> 好感+1）\" [button disabled]", screen);

        game.Run("click " + Option(0));
        screen = game.Run("show Demo");
        Assert.Contains("timeText \"时间 ： 10\"", screen);
        Assert.Contains("prop_D \"耐力: 2\"", screen);
        Assert.Contains("attack \"魔法攻击: 1\"", screen);
        Assert.Contains("doneTips \"已完成\"", screen);
        Assert.DoesNotContain("randomThingTab", screen);   // no event left: back to the main tab
        Assert.DoesNotContain("RandomThingPage", screen);

        Draw(game, "ex_meet");   // an option needing a person's good-will stays closed without it
        game.Run("toggle Demo/Bottom/randomThingTab on");
        Assert.Contains("好感度>1 ）\" [button disabled]", game.Run("show " + Option(3)));
    }

    [Fact]
    public void NextEventButtonCyclesTheQueue_ChapterButtonsDrawTheirChaptersEvents()
    {
        var game = Demo();
        game.Run(Work + "chap1Btn");
        game.Run(Work + "chap1Btn");
        game.Run("toggle Demo/Bottom/randomThingTab on");
        var data = DataController.Instance;
        string first = data.currentThing;
        Assert.Equal(ChapType.Chap1, data.GetCurrentRandomThing().chapType);

        game.Run("click " + Page + "/nextThingBtn");
        string second = data.currentThing;
        Assert.NotEqual(first, second);
        Assert.Contains(data.GetCurrentRandomThing().desc, game.Run("show " + Page + "/descText"));
        game.Run("click " + Page + "/nextThingBtn");
        Assert.NotEqual(second, data.currentThing);
    }

    [Fact]
    public void TimeRunningOut_RetriesTheChapterUnlessItsMissionsAreDone_AfterTheLastChapterTheEnding()
    {
        var game = Demo();
        var posted = new Posted();
        EventManager.Instance.AddListener(EVENT_TYPE.INFO_WITH_RELOAD, posted);
        for (int i = 0; i < 11; i++)
            game.Run(Work + "daydreamBtn");
        Assert.Empty(posted.Texts);
        Assert.Contains("mission not finished", game.Run(Work + "daydreamBtn"));
        Assert.Equal("主线任务未完成 \n 需要重新尝试本章", posted.Texts[0]);

        game = Demo();
        posted = new Posted();
        EventManager.Instance.AddListener(EVENT_TYPE.INFO_WITH_RELOAD, posted);
        game.Run("toggle Demo/Bottom/randomThingTab on");
        game.Run("click " + Option(1));   // the mission's event: 1 time, +20 money
        game.Run("click Demo/MainPage/Magic/Triggers/fireMagic");
        Assert.DoesNotContain("\"火球术\"", game.Run("show Demo"));
        for (int i = 0; i < 11; i++)
            game.Run(Work + "daydreamBtn");
        string screen = game.Run("show Demo");
        Assert.Contains("chapterText \"章节 2\"", screen);
        Assert.Contains("timeText \"时间 ： 5\"", screen);
        Assert.Contains("chap2Btn [button]", screen);
        Assert.Contains("descText \"进入第2章\"", screen);
        Assert.Contains("doneTips \"已完成\"", screen);   // entering chapter 2 is its mission
        Assert.Contains("\"火球术\"", screen);   // the magics show from chapter 2

        // Chapters 2 to 5 (their missions are entering them); girl1's four hearts choose the ending.
        DataController.Instance.peopleList.Find(p => p.peopleKey == "girl1")._goodNum = 4;
        string output = "";
        for (int i = 0; i < 20; i++)
            output += game.Run(Work + "daydreamBtn");
        Assert.Contains("trigger end", output);
        Assert.Equal("女一结局： 和女一幸福的生活在一起", Assert.Single(posted.Texts));
    }

    [Fact]
    public void PanelsShowPeopleItemsMagicsCoursesAndTheStore_WorkButtonsTrainProps()
    {
        var game = HostSession.Start(Play.NewDataDir(), "Home");
        // Nothing in the prototype unlocks courses: the test unlocks one.
        Resources.Load<CourseSO>("Data/Courses/basicMagicBook").isActive = true;
        game.Run("click Home/demoBtn");
        game.Run("wait 0.1");
        Assert.DoesNotContain("peopleNameText", game.Run("show Demo/MainPage/People"));
        game.Run("click Demo/MainPage/People/Triggers/girl1");   // the scene's trigger lists her
        string screen = game.Run("show Demo/MainPage");
        Assert.Contains("peopleNameText \"女1\"", screen);
        Assert.Contains("nameText \"奇怪的花\"", screen);
        Assert.Contains("costText \"10\"", screen);
        Assert.Contains("magicName \"嘴炮魔法入门\"", screen);
        Assert.Contains("process \"进度: 0 %\"", screen);

        // a training: 1 time for 3 of a prop
        game.Run(Work + "daydreamBtn");
        screen = game.Run("show Demo");
        Assert.Contains("prop_A \"感性: 3\"", screen);
        Assert.Contains("timeText \"时间 ： 11\"", screen);

        // the heart gain reaches the person; the event gained is queued first
        DataController.Instance.chapCtrl.Money = 10;
        game.Run("toggle Demo/Bottom/randomThingTab on");
        game.Run("click " + Option(3));
        Assert.Equal(1, DataController.Instance.peopleList.Find(p => p.peopleKey == "girl1").GoodNum);
        Assert.Equal("chap1_target", DataController.Instance.currentThing);
        game.Run("click " + Option(0));
        game.Run("toggle Demo/Bottom/mainTab on");
        Assert.Contains("Heart <heart>", game.Run("show Demo/MainPage/People"));

        // an item gained
        Draw(game, "xuzhang_zhizi");
        game.Run("toggle Demo/Bottom/randomThingTab on");
        game.Run("click " + Option(0));
        game.Run("click " + Option(0));   // sister_help, the event it gains
        Assert.Contains("\"basicMagicBook\"", game.Run("show Demo/MainPage/Item"));
        for (int i = 0; i < 2; i++)   // an item gained and given away, twice
        {
            EventManager.Instance.PostNotification(EVENT_TYPE.GET_ITEM, null, new PassString("flowerA"));
            Draw(game, "ex_meet");
            game.Run("toggle Demo/Bottom/randomThingTab on");
            game.Run("click " + Option(0));
            game.Run("toggle Demo/Bottom/mainTab on");
            Assert.DoesNotContain("flowerA", game.Run("show Demo/MainPage/Item"));
        }

        // a magic: the option needing it stays closed until the player has it
        Draw(game, "friend_drink");
        game.Run("toggle Demo/Bottom/randomThingTab on");
        Assert.Contains("用火球术表演（需要：<color=blue>火球术 </color>", game.Run("show " + Page));
        Assert.Contains("[button disabled]", game.Run("show " + Option(1)));
        game.Run("toggle Demo/Bottom/mainTab on");
        game.Run("click Demo/MainPage/Magic/Triggers/fireMagic");   // the scene's trigger gives it
        game.Run("toggle Demo/Bottom/randomThingTab on");
        game.Run("click " + Page + "/nextThingBtn");
        Assert.Contains("[button]", game.Run("show " + Option(1)));

        // a course: the main game's stamina buys progress
        const string course = "Demo/MainPage/Course";
        game.Run("click " + Option(0));
        game.Run("toggle " + course + "/ScrollView/Viewport/Content/courseItem(Clone) on");
        GameManager.Instance.Oppos = 1;
        game.Run("click " + course + "/LearnBtn");
        Assert.Contains("process \"进度: 15 %\"", game.Run("show " + course));
        game.Run("click " + course + "/LearnBtn");   // no stamina left
        Assert.Contains("process \"进度: 15 %\"", game.Run("show " + course));
    }

    [Fact]
    public void DialogueTestButtonStartsConversationQwe()
    {
        var game = HostSession.Start(Play.NewDataDir(), "Home");
        game.Run("click Home/gameplayTestBtn");
        Assert.Equal("gameplay test", Engine.Scene);
        Assert.Contains("[对话] 测试: 这是对话测试。", game.Run("click TestConversation/dialogueBtn"));
        Assert.Contains("[对话] 测试: 按继续结束对话。", game.Run("click Dialogue Manager/Continue"));
        game.Run("click Dialogue Manager/Continue");
        Assert.Contains("Continue (inactive)", game.Run("show Dialogue Manager/Continue"));
    }
}
