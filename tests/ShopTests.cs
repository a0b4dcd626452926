using System;
using GameHost;
using Spine.Unity;
using UnityEngine;
using Xunit;
using ZalviRix;
using static Play;

// Store, items, courses, magic, work and training, missions (jobs 11-14, 16).
public class ShopTests
{
    const string Store = Popup + "Panel/StorePanel/";
    const string Course = Popup + "Panel/coursePanel/";
    const string Event = Popup + "Panel/randomThingPanel_new/";

    static void Tap(HostSession game, string building)
    {
        game.Run("tap " + building);
        game.Run("wait 0.5");
    }

    [Fact]
    public void BuyWithCash_SameTypeClosed_BookOpensCourse_ItemsListed()
    {
        var game = Play.Enter();
        string store = Play.Built(BuildingNameType.PRODUCT_STORE), books = Play.Built(BuildingNameType.BOOK_STORE), home = Play.Built(BuildingNameType.ZIZHAI);
        Gm.Cash = 25;
        Tap(game, store);
        Assert.Contains("法杖B", Show(game, Store));

        game.Run("toggle " + Store + "goodsContainer/productItem(Clone)[2] on");   // 法杖B, 30
        game.Run("click " + Store + "buyBtn");
        Assert.Contains("钱不够", Show(game, Infos));
        Assert.Equal(25, Gm.Cash);

        game.Run("toggle " + Store + "goodsContainer/productItem(Clone)[1] on");   // 法杖A, 20
        game.Run("click " + Store + "buyBtn");
        Assert.Equal(5, Gm.Cash);
        Assert.Equal(1, Gm.PropB);
        string screen = Show(game, Store);
        Assert.Contains("奇怪的花", screen);
        Assert.DoesNotContain("法杖", screen);   // the other weapon closed too
        Assert.Contains("购买物品 法杖A", Show(game, Infos));

        Gm.Cash = 25;
        game.Run("toggle " + Store + "goodsContainer/productItem(Clone)[0] on");   // 奇怪的花, 10: +1 Prop_A
        game.Run("click " + Store + "buyBtn");
        Assert.Equal(1, Gm.PropA);
        Tap(game, books);
        game.Run("toggle " + Store + "goodsContainer/productItem(Clone) on");
        game.Run("click " + Store + "buyBtn");
        Assert.Contains("购买书籍 《嘴炮魔法入门》", Show(game, Infos));
        Assert.Equal(0, Gm.Cash);

        Tap(game, home);
        game.Run("toggle " + Popup + "SwitchBtns/itemToggle on");
        game.Run("toggle " + Popup + "Panel/itemPanel/itemContainer/itemGo(Clone)[2] on");
        screen = Show(game, Popup);
        Assert.Contains("<product_basicMagicBook>", screen);
        Assert.Contains("courseToggle", screen);
        Assert.Contains("nameText \"法杖A\"", screen);
    }

    [Fact]
    public void CourseSpendsStaminaGainsPropProgressesByTalent_MagicLearnedAt100_MagicPopupListsIt()
    {
        var game = Play.Enter();
        string home = Play.Built(BuildingNameType.ZIZHAI);
        DataManager.Instance.ActiveCourse("basicMagicBook");   // needs Prop_A 2; gives Prop_A 1
        Gm.Oppos = 1;
        Tap(game, home);
        game.Run("toggle " + Popup + "SwitchBtns/courseToggle on");
        Assert.Contains("天赋平平(15%每次学习)", Show(game, Course));
        game.Run("toggle " + Course + "ScrollView/Viewport/Content/courseGo(Clone) on");
        game.Run("click " + Course + "LearnBtn");
        Assert.Equal(0, Gm.Oppos);
        Assert.Equal(1, Gm.PropA);
        Assert.Contains("进度: 15 %", Show(game, Course));
        game.Run("click " + Course + "LearnBtn");
        Assert.Contains("时间不够", Show(game, Infos));

        Gm.Oppos = 5;
        game.Run("click " + Course + "LearnBtn");   // Prop_A 2: 20 %
        Assert.Contains("天赋不错(20%每次学习)", Show(game, Course));
        for (int i = 0; i < 3; i++)
            game.Run("click " + Course + "LearnBtn");   // Prop_A 3 and more: 25 % each, 35 -> 60 -> 85 -> 110
        Assert.Contains("学会魔法： 嘴炮魔法", Show(game, Infos));
        Assert.Equal(1, Gm.Knowledge);
        Assert.Equal(1, Gm.Oppos);
        string screen = Show(game, Popup);
        Assert.Contains("courseGo(Clone) [off] (disabled)", screen);
        Assert.DoesNotContain("LearnBtn", screen);

        game.Run("click " + Popup + "MagicBtn");
        screen = game.Run("show MainCanvas/InfoPanel/MagicPopup");
        Assert.Contains("magicGo(Clone)[0] [on]", screen);
        Assert.Contains("descText \"用语言打动人心的入门魔法。\"", screen);
        Assert.Contains("<magic_locked>", screen);
    }

    // ex_meet has hidden options for both magics; the magic learned shows its option.
    [Fact]
    public void MagicOnEventShowsHiddenOptionWithSuccessAnimation_RepeatSaysSo()
    {
        var game = Play.Enter();
        string ex = Play.Built(BuildingNameType.EX);
        DataManager.Instance.LearnedMagic("basicMagic");
        DataManager.Instance.randomThingsList.Find(x => x.randomThingKey == "ex_meet").currentRTType = CurrentRTType.Show_Detail;
        Gm.Coins = 100;
        Tap(game, ex);
        string screen = Show(game, Event);
        Assert.DoesNotContain("用魔法逗她笑", screen);
        Assert.Contains("Cost \"15.0\"", screen);

        game.Run("click " + Event + "randomThing/useMagicBtn");
        Assert.Contains("magicNameText \"嘴炮魔法\"", game.Run("show MainCanvas/InfoPanel/UseMagicPopup"));
        game.Run("click MainCanvas/InfoPanel/UseMagicPopup/magicPanelTr/singleMagicGo(Clone)");
        Assert.Equal(85, Gm.Coins);
        Assert.Contains("用魔法逗她笑", Show(game, Event));
        Assert.Contains("使用了 嘴炮魔法，一些事情改变了！", Show(game, Infos));
        game.Run("wait 0.8");
        Assert.Contains("<shake>嘴炮魔法</shake>", game.Run("show MainCanvas/InfoPanel/MagicAnim"));
        Assert.Equal("process_success", GameObject.Find("MainCanvas/InfoPanel/MagicAnim").GetComponent<SkeletonAnimation>().AnimationName);
        game.Run("wait 3");
        Assert.Contains("(inactive)", game.Run("show MainCanvas/InfoPanel/MagicAnim"));

        game.Run("click " + Event + "randomThing/useMagicBtn");   // still there: the fire option is hidden
        game.Run("click MainCanvas/InfoPanel/UseMagicPopup/magicPanelTr/singleMagicGo(Clone)");
        Assert.Contains("重复使用了魔法，并没有什么新的效果", Show(game, Infos));
        Assert.Equal(70, Gm.Coins);
        Assert.Equal(15, Gm.GetCurrentMagicConsume());
    }

    [Fact]
    public void WrongMagicRaisesTheNextCost()
    {
        var game = Play.Enter();
        DataManager.Instance.LearnedMagic("basicMagic");
        NextChapter(game);
        Talk(game);                               // the chapter's opening lines
        string friend = Play.Built(BuildingNameType.FRIEND1);
        DataManager.Instance.randomThingsList.Find(x => x.randomThingKey == "friend_drink").currentRTType = CurrentRTType.Show_Detail;
        Gm.Coins = 100;
        Tap(game, friend);
        game.Run("click " + Event + "randomThing/useMagicBtn");
        game.Run("click MainCanvas/InfoPanel/UseMagicPopup/magicPanelTr/singleMagicGo(Clone)");
        Assert.Contains("使用了 嘴炮魔法, 但是什么都没有发生。", Show(game, Infos));
        Assert.Equal(85, Gm.Coins);
        Assert.Contains("Cost \"22.5\"", Show(game, Event));
        game.Run("wait 0.8");
        Assert.Equal("process_fail", GameObject.Find("MainCanvas/InfoPanel/MagicAnim").GetComponent<SkeletonAnimation>().AnimationName);
    }

    [Fact]
    public void WorkAndTrainingTurnStaminaIntoCashOrProps()
    {
        var game = Play.Enter();
        string chicken = Play.Built(BuildingNameType.CHICKEN_STORE), sports = Play.Built(BuildingNameType.SPORTS_GROUND);
        Gm.Oppos = 2;
        Tap(game, chicken);
        Assert.Contains("nameText \"打工\"", Show(game, Popup + "Panel/WorkPanel/FriedChicken"));
        game.Run("toggle " + Popup + "Panel/WorkPanel/FriedChicken on");
        game.Run("click " + Popup + "Panel/WorkPanel/WorkBtn");
        Assert.Equal(30, Gm.Cash);
        Assert.Equal(1, Gm.WorkTimes);
        Assert.Contains("在炸鸡店打了一天工", Show(game, Infos));

        Tap(game, sports);
        Assert.Contains("GainText \"收益:  <sprite=29> + 2\"", Show(game, Popup + "Panel/TrainingPanel/TrainB"));
        game.Run("toggle " + Popup + "Panel/TrainingPanel/TrainB on");
        game.Run("click " + Popup + "Panel/TrainingPanel/WorkBtn");
        Assert.Equal(2, Gm.PropB);
        Assert.Equal(1, Gm.TrainingTimes);
        Assert.Equal(0, Gm.Oppos);
        Assert.Contains("锻炼了口才", Show(game, Infos));

        Tap(game, sports);
        game.Run("click " + Popup + "Panel/TrainingPanel/WorkBtn");
        Assert.Contains("时间不够", Show(game, Infos));
        Assert.Equal(2, Gm.PropB);
    }

    class MissionEnd : MonoBehaviour, IListener
    {
        public int count;
        public void OnEvent(EVENT_TYPE eventType, Component sender, UnityEngine.Object param = null) { count++; }
    }

    [Fact]
    public void MissionPaysItsCostInCoinsStaminaOrCash_ThenEnds()
    {
        var game = Play.Enter();
        string ex = Play.Built(BuildingNameType.EX);
        var end = new GameObject("probe").AddComponent<MissionEnd>();
        EventManager.Instance.AddListener(EVENT_TYPE.MISSION_END, end);
        Gm.Coins = 10;
        Tap(game, ex);
        game.Run("toggle " + Popup + "SwitchBtns/MissionToggle on");
        string screen = Show(game, Popup + "Panel/MissionPanel");
        Assert.Contains("帮前任搬家，需要一些金币。", screen);
        Assert.DoesNotContain("descriptionText", screen);   // each text and button once
        Assert.DoesNotContain("confirmBtn", screen);
        Assert.Contains("Cost \"20\"", screen);
        Assert.Contains("ConfirmBtn [button disabled]", screen);   // 10 coins < 20

        var mission = PoolManager.Instance.buildingController.mission;
        foreach (var cost in new[] { MainResourceType.Coin, MainResourceType.Oppo, MainResourceType.Cash })
        {
            mission.costType = cost;
            Gm.Coins = 30; Gm.Oppos = 30; Gm.Cash = 30;
            game.Run("toggle " + Popup + "SwitchBtns/BuildingToggle on");
            game.Run("toggle " + Popup + "SwitchBtns/MissionToggle on");
            game.Run("click " + Popup + "Panel/MissionPanel/Info/ConfirmBtn");
            Assert.Equal(cost == MainResourceType.Coin ? 10 : 30, Gm.Coins);
            Assert.Equal(cost == MainResourceType.Oppo ? 10 : 30, Gm.Oppos);
            Assert.Equal(cost == MainResourceType.Cash ? 10 : 30, Gm.Cash);
        }
        Assert.Equal(3, end.count);
        mission.costType = MainResourceType.Coin;
    }
}
