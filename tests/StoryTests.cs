// The story as a player plays it: events, dialogues, options, hearts, the chapter target, the cash box.
using System.Linq;
using elmeria;
using GameHost;
using UnityEngine;
using Xunit;
using ZalviRix;
using static Play;

public class StoryTests
{
    const string Page = Popup + "Panel/randomThingPanel_new";
    const string Detail = Page + "/randomThing";

    static string OpenEvents(HostSession game, BuildingNameType key)
    {
        game.Run("tap " + Play.Building(key));
        game.Run("toggle " + Popup + "SwitchBtns/RandomthingToggle on");
        return game.Run("show " + Page);
    }

    // On the open event page: opens the shown event (with its dialogue), takes option i and plays its dialogue.
    static string Choose(HostSession game, int option)
    {
        string said = game.Run("click " + Page + "/randomThingBtn") + Talk(game);
        game.Run("toggle " + Detail + "/optionParent/" + option + "/optionToggle on");
        return said + game.Run("click " + Detail + "/confirmBtn") + Talk(game);
    }

    static RandomThingSO Event(string key)
    {
        return DataManager.Instance.GetRandomthingByKey(key);
    }

    [Fact]
    public void AnEventOnABuildingPlaysItsDialogueAndItsChosenOption()
    {
        string dir = Play.NewDataDir();
        var game = Play.Enter(dir);
        Gm.Coins = 100;
        game.Run("click " + Me + "ClickBtn");   // the sister's house is offered
        game.Run("tap " + Play.Building(BuildingNameType.SISTER));
        for (int i = 0; i < 3; i++)
            game.Run("click " + Popup + "Panel/BuildingPanel/LevelUpBtn");
        game.Run("toggle " + Popup + "SwitchBtns/RandomthingToggle on");
        string screen = game.Run("show " + Page);
        Assert.Contains("randomThingBtn [button]", screen);
        Assert.Contains("前任的消息", screen);
        Assert.DoesNotContain("descText", screen);

        string said = game.Run("click " + Page + "/randomThingBtn");
        Assert.Contains("[对话] 姐姐: 听说了吗？你前任回来了。", said);
        Assert.Equal(Vector3.zero, GameObject.Find(Popup).transform.localScale);
        Assert.Contains("SkipBtn (inactive)", game.Run("show MainManager/DialogueTrigger/Canvas/SkipBtn"));
        Talk(game);
        Assert.Equal(Vector3.one, GameObject.Find(Popup).transform.localScale);
        screen = game.Run("show " + Detail);
        Assert.Contains("descText \"姐姐说，前任回到了这座城市。\"", screen);
        Assert.Contains("0 \"去见前任\\n（收益： <sprite=33> 好感+1）\"", screen);

        game.Run("toggle " + Detail + "/optionParent/0/optionToggle on");
        said = game.Run("click " + Detail + "/confirmBtn") + Talk(game);
        Assert.Contains("[对话] 前任: 好久不见。", said);
        Assert.Equal(2, Gm.Oppos);
        Assert.Equal(1, DataManager.Instance.GetPeopleHeartNum("ex"));
        Assert.Equal(CurrentRTType.End, Event("xuzhang_ex").currentRTType);
        Assert.Equal(CurrentRTType.Show, Event("xuzhang_zhizi").currentRTType);
        Assert.Contains("\"事件解锁！发生在 自宅 。\"", game.Run("show MainCanvas/Infos"));
        Assert.False(GameObject.Find(Popup).activeSelf);
        Gm.Oppos -= 1;
        Assert.Equal(CurrentRTType.Hide, Event("introduce").currentRTType);
        Gm.Oppos -= 1;
        Assert.Equal(CurrentRTType.Show, Event("introduce").currentRTType);

        Play.Boot(dir).Run("wait 2");
        Assert.Equal(CurrentRTType.End, Event("xuzhang_ex").currentRTType);
        Assert.Equal(CurrentRTType.Show, Event("xuzhang_zhizi").currentRTType);
    }

    [Fact]
    public void OptionsPayCashPropsKnowledgeAndABookThatOpensItsCourse()
    {
        var game = Play.Enter();
        Play.Built(BuildingNameType.SISTER);
        Event("xuzhang_ex").currentRTType = CurrentRTType.Show;
        OpenEvents(game, BuildingNameType.SISTER);
        Choose(game, 1);
        Assert.Equal(30, Gm.Cash);
        Assert.Equal(2, Gm.PropA);
        Gm.PropA = 3;   // two gains within 0.1 s: the icon's pulse still ends at its size
        game.Run("wait 0.05");
        Gm.PropA = 4;
        game.Run("wait 0.5");
        Assert.Equal(1f, GameObject.Find(Me + "Top/Prop/propA").transform.localScale.x, 3);
        Assert.Equal(CurrentRTType.Hide, Event("xuzhang_zhizi").currentRTType);

        Gm.Oppos += 3;
        Assert.Equal(CurrentRTType.Show, Event("xuzhang_zhizi").currentRTType);
        OpenEvents(game, BuildingNameType.ZIZHAI);
        Choose(game, 0);
        Assert.Equal(2, Gm.PropB);
        Assert.Equal(1, Gm.Knowledge);
        Assert.True(DataManager.Instance.HasProdcut("basicMagicBook"));
        Assert.True(DataManager.Instance.GetCourseByKey("basicMagicBook").isActive);
        Assert.Equal(CurrentRTType.Show, Event("sister_help").currentRTType);
    }

    [Fact]
    public void AnOptionIsUnavailableUntilItsNeedsAreMet_AnEndingOptionEndsTheGame()
    {
        var game = Play.Enter();
        Play.Built(BuildingNameType.EX);
        Event("ex_meet").currentRTType = CurrentRTType.Show;
        OpenEvents(game, BuildingNameType.EX);
        game.Run("click " + Page + "/randomThingBtn");
        Talk(game);
        string screen = game.Run("show " + Detail + "/optionParent");
        Assert.Contains("（需要：奇怪的花\\n消耗：奇怪的花\\n收益： <sprite=33> 好感+1）", screen);
        Assert.Contains("（需要：<sprite=28> >=2 \\n收益： <sprite=33> 好感+1）", screen);
        Assert.Contains("和她复合\\n（需要： <sprite=33> 好感 >=1 \\n）", screen);
        Assert.Equal(3, screen.Split("(disabled)").Length - 1);
        Assert.DoesNotContain("用魔法逗她笑", screen);

        Gm.PropA = 2;
        DataManager.Instance.GetProductByKey("flowerA").ProductState = ProductState.HAS_BUY;
        DataManager.Instance.AddPeopleHeart("ex");
        screen = OpenEvents(game, BuildingNameType.EX);
        Assert.DoesNotContain("需要", screen);
        Assert.DoesNotContain("(disabled)", screen);

        game.Run("toggle " + Detail + "/optionParent/3/optionToggle on");
        game.Run("click " + Detail + "/confirmBtn");
        Talk(game);
        Assert.Equal("ending_ex", Gm.endingAchPair.Value);
        Assert.Contains("\"破镜重圆\"", game.Run("show MainCanvas/EndingPopup"));
    }

    // sister_help (Always): work (ConvertOppoToCash 1 -> 50), or buy the chili box for 20 cash (a heart, the cash-box dialogue).
    static HostSession SisterHelp()
    {
        var game = Play.Enter();
        Play.Built(BuildingNameType.SISTER);
        DataManager.Instance.TriggerRandomThing("sister_help");
        OpenEvents(game, BuildingNameType.SISTER);
        return game;
    }

    [Fact]
    public void AHeartFromAnOptionFiresThePersonsEvent_PeopleListsHeartsAndTheNextButtonCyclesEvents()
    {
        var game = SisterHelp();
        game.Run("click " + Page + "/randomThingBtn");
        Talk(game);
        Assert.Contains("消耗：20 <sprite=9> \\n收益： <sprite=35> 好感+1辣椒箱子）\"\n  optionToggle [off] (disabled)", game.Run("show " + Detail + "/optionParent/1"));

        Gm.Cash = 50;
        OpenEvents(game, BuildingNameType.SISTER);
        Choose(game, 1);
        Assert.Equal(30, Gm.Cash);
        Assert.True(DataManager.Instance.HasProdcut("chiliBox"));
        Assert.Equal(1, DataManager.Instance.GetPeopleHeartNum("sister"));
        Assert.Equal(CurrentRTType.Show, Event("sister_gift").currentRTType);
        Assert.Equal(CurrentRTType.Show_Detail, Event("sister_help").currentRTType);

        OpenEvents(game, BuildingNameType.SISTER);
        string seen = "";
        for (int i = 0; i < 2; i++)
            seen += game.Run("click " + Page + "/nextThingBtn") + game.Run("show " + Page);
        Assert.Contains("randomThingDesc \"姐姐的回礼\"", seen);
        Assert.Contains("randomThingDesc \"姐姐的小店\"", seen);

        game.Run("toggle " + Popup + "SwitchBtns/peopleToggle on");
        string screen = game.Run("show " + Popup + "Panel/PeoplePanel");
        Assert.Contains("\"姐姐\"", screen);
        Assert.Contains("\"姐姐好感达到1\"", screen);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(screen, "Heart <heart>"));   // one of two lit
    }

    [Fact]
    public void TheCashBoxDialogueOpensTheCashBox_ConvertOppoToCashTurnsStaminaIntoCash()
    {
        var game = SisterHelp();
        Choose(game, 0);
        Assert.Equal(2, Gm.Oppos);
        Assert.Equal(50, Gm.Cash);

        OpenEvents(game, BuildingNameType.SISTER);
        Assert.DoesNotContain("CashBoxToggle", game.Run("show " + Popup + "SwitchBtns"));
        game.Run("toggle " + Detail + "/optionParent/0/optionToggle on");
        game.Run("click " + Detail + "/confirmBtn");
        Assert.Contains("SkipBtn [button]", game.Run("show MainManager/DialogueTrigger"));
        game.Run("click MainManager/DialogueTrigger/Canvas/SkipBtn");
        Assert.Equal(2, Gm.Oppos);
        Assert.False(GameObject.Find(Popup).activeSelf);

        OpenEvents(game, BuildingNameType.SISTER);
        game.Run("toggle " + Detail + "/optionParent/1/optionToggle on");
        game.Run("click " + Detail + "/confirmBtn");
        Talk(game);
        game.Run("tap " + Play.Building(BuildingNameType.SISTER));
        game.Run("toggle " + Popup + "SwitchBtns/CashBoxToggle on");
        string screen = game.Run("show " + Popup + "Panel/CashBoxPanel");
        Assert.Contains("Cost \"消耗：1机会点\"", screen);
        Assert.Contains("Gain \"获得：30现金\"", screen);
        Assert.DoesNotContain("costText", screen);   // each text and button once
        Assert.DoesNotContain("openBtn", screen);
        game.Run("click " + Popup + "Panel/CashBoxPanel/OpenBtn");
        Assert.Equal(1, Gm.Oppos);
        Assert.Equal(60, Gm.Cash);
        Assert.DoesNotContain("CashBoxToggle", game.Run("show " + Popup + "SwitchBtns"));
    }

    static HostSession EnterChapterOne()
    {
        var game = Play.Enter();
        NextChapter(game);
        return game;
    }

    [Fact]
    public void ChapterOneAsksForATarget_ThePanelShowsItAndMarksItMetAtTheHeartCount()
    {
        var game = EnterChapterOne();
        Assert.Contains("[对话]", Talk(game));
        Assert.Contains("RandomthingToggle [on]", game.Run("show " + Popup + "SwitchBtns"));
        Assert.Contains("本章目标", game.Run("show " + Page));
        Choose(game, 0);
        Assert.Equal(ChapTarget.Love, Gm.chapTarget);
        string panel = game.Run("show MainCanvas/InfoPanel/ChapTarget");
        Assert.Contains("\"章节目标： <sprite=33>  或  <sprite=34>  达到 <b>1</b> 好感\"", panel);
        Assert.Contains("[off]", panel);
        var completeBg = Object.FindObjectOfType<InfoPanelCtrl>().chapTargetPanelGo.transform.Find("CompleteBg").gameObject;
        Assert.False(completeBg.activeSelf);

        Play.Built(BuildingNameType.EX);
        OpenEvents(game, BuildingNameType.EX);
        Choose(game, 1);
        Assert.Equal(CurrentRTType.Show_Detail, Event("ex_date").currentRTType);   // an Always option
        Assert.True(Gm.hasGot);
        panel = game.Run("show MainCanvas/InfoPanel/ChapTarget");
        Assert.Contains("[on]", panel);
        Assert.True(completeBg.activeSelf);
    }

    [Fact]
    public void AFreeChapterTargetHidesTheTargetPanel()
    {
        var game = EnterChapterOne();
        Talk(game);
        string output = Choose(game, 3);
        Assert.Equal(ChapTarget.Freedom, Gm.chapTarget);
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("ChapTarget (inactive)", game.Run("show MainCanvas/InfoPanel/ChapTarget"));
    }
}
