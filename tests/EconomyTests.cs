// Jobs 4-7 and 25-27 (economy, guide, time of day, info messages, loading overlay) played through the host.
using GameHost;
using Spine.Unity;
using UnityEngine;
using Xunit;
using ZalviRix;
using static Play;

public class EconomyTests
{
    const string LevelUp = Popup + "Panel/BuildingPanel/LevelUpBtn";
    const string GetDay = Popup + "Panel/DaysPanel/getDaysBtn";

    static BuildingSO Data(BuildingNameType key) { return DataManager.Instance.FindTargetBuildingFromKey(key); }

    static string Guide(HostSession game) { return game.Run("show GuideManager"); }

    // Coins less the income of the seconds passed: what clicks and spending did.
    static double Own() { return Gm.Coins - Gm.CoinsTotalPerSecond; }

    static HostSession Enter(string dir = null)
    {
        var game = Play.Enter(dir);
        game.Run("wait 1");
        return game;
    }

    [Fact]
    public void TapEarnsClickValueWithFloatingText_EnoughCoinsOfferFirstBuildingWithGuideStep1()
    {
        var game = Enter();
        Assert.Equal(1.5, Gm.CoinsPerClick);   // home level 1 x 0.5 + 1
        game.Run("click " + Me + "ClickBtn");
        game.Run("click " + Me + "ClickBtn");   // within the 0.1 s cooldown: no gain
        Assert.Equal(1.5, Gm.Coins);
        Assert.Contains("clickText(Clone) \"+1.5\"", game.Run("show " + Me + "ClickBtn"));
        Gm.Coins = 3;
        game.Run("click " + Me + "ClickBtn");
        Assert.Contains("Value \"4.5\"", game.Run("show " + Me + "Top/Core/Coin"));
        Assert.Equal(BuildingState.Not_Unlocked, Data(BuildingNameType.SISTER).buildingState);
        game.Run("click " + Me + "ClickBtn");   // 6 coins: the sister's house (5) is offered
        Assert.Equal(BuildingState.Wait_Unlocked, Data(BuildingNameType.SISTER).buildingState);
        Assert.Contains("infoText \"姐姐家可以建造了，点一下看看\"", Guide(game));

        // the home's SelfHome tab has its own click button
        game.Run("tap " + Play.Building(BuildingNameType.ZIZHAI));
        Assert.Contains("SelfHomeToggle [on]", Show(game, Popup));
        game.Run("click " + Popup + "Panel/SelfHomePanel/ClickBtn");
        Assert.Equal(7.5, Gm.Coins);
        Assert.Contains("clickText(Clone) \"+1.5\"", game.Run("show " + Popup + "Panel/SelfHomePanel"));
    }

    [Fact]
    public void BuiltIncomeBuildingAddsItsGainEverySecond_LabelShowsRateAndLevel()
    {
        var game = Enter();
        Gm.Coins = 5;
        // not offered yet: its collider is off, the touch does nothing
        Assert.Contains("! object not tappable", game.Run("tap " + Play.Building(BuildingNameType.SISTER)));
        Assert.False(GameObject.Find("MainCanvas/InfoPanel/BuildingPopup").activeSelf);
        game.Run("click " + Me + "ClickBtn");
        game.Run("tap " + Play.Building(BuildingNameType.SISTER));
        game.Run("click " + LevelUp);
        Assert.Contains("cpsText \"1.0/s(Lv.1)\"", game.Run("show " + Play.Building(BuildingNameType.SISTER)));
        Assert.Equal(1, Gm.CoinsPerSecond);
        Assert.Equal(2.1, Gm.CoinsPerClick, 6);   // levels 2 x 0.5 + income 1 x 0.1 + 1

        double before = Gm.Coins;
        game.Run("wait 5");
        Assert.InRange(Gm.Coins - before, 4, 5);
        Assert.Equal(0, (Gm.Coins - before) % 1);
        Assert.Contains("clickText(Clone) \"+1.0\"", game.Run("show " + Me + "Top/Core/Coin"));
    }

    [Fact]
    public void LevelUpSpendsItsCost_OffersNextBuilding_RevealsEventAtMax_IsSaved()
    {
        string dir = Play.NewDataDir();
        var game = Enter(dir);
        Gm.Coins = 5;
        game.Run("click " + Me + "ClickBtn");
        game.Run("tap " + Play.Building(BuildingNameType.SISTER));
        string screen = Show(game, Popup);
        Assert.Contains("BuildingToggle [on]", screen);
        Assert.Contains("Level \"实体化\"", screen);

        double own = Own();
        game.Run("click " + LevelUp);
        Assert.Equal(own - 5, Own(), 6);
        screen = Show(game, Popup);
        Assert.Contains("Level \"升级 1/3\"", screen);
        Assert.Contains("CostTMP \"<sprite=8> 5.9\"", screen);   // 5 x 1.19
        Assert.Contains("LevelUpBtn [button disabled]", screen);
        Assert.Equal(BuildingState.Not_Unlocked, Data(BuildingNameType.EX).buildingState);

        Gm.Coins = 100;
        Assert.Contains("LevelUpBtn [button]", Show(game, Popup));
        own = Own();
        game.Run("click " + LevelUp);   // level 2 passes unlockNextBuildLevel 1: the ex's place is offered
        Assert.Equal(own - 5 * 1.19, Own(), 6);
        Assert.Equal(BuildingState.Wait_Unlocked, Data(BuildingNameType.EX).buildingState);

        game.Run("click " + LevelUp);   // level 3 is the top: its hidden event shows
        Assert.Contains("事件解锁！发生在 姐姐家 。", game.Run("show MainCanvas/Infos"));
        Assert.Equal(CurrentRTType.Show, DataManager.Instance.GetRandomthingByKey("xuzhang_ex").currentRTType);
        Assert.Contains("cpsText \"3.0/s(MAX)\"", game.Run("show " + Play.Building(BuildingNameType.SISTER)));
        Assert.Contains("LevelUpBtn [button disabled]", Show(game, Popup));

        game = Play.Boot(dir);
        game.Run("wait 2");
        Assert.Contains("{SISTER Unlocked lv3}", game.Run("show MapManager"));
        Assert.Equal(BuildingState.Wait_Unlocked, Data(BuildingNameType.EX).buildingState);
    }

    [Fact]
    public void DaysTabBuysADayForItsCoins_ThreeStaminaAndCalendarDay_NoButtonWhenWeekIsUsed()
    {
        var game = Enter();
        game.Run("tap " + Play.Building(BuildingNameType.ZIZHAI));
        game.Run("toggle " + Popup + "SwitchBtns/DaysToggle on");
        string screen = Show(game, Popup);
        Assert.Contains("descTMP \"消耗 10.0 <sprite=0>，获得新的一天。(+3<sprite=3>)\"", screen);
        Assert.Contains("getDaysBtn [button disabled]", screen);

        Gm.Coins = 10;
        Assert.Contains("getDaysBtn [button]", Show(game, Popup));
        game.Run("click " + GetDay);
        Assert.Equal(0, Gm.Coins);
        Assert.Equal(6, Gm.Oppos);
        screen = game.Run("show");
        Assert.DoesNotContain("BuildingPopup", screen);
        Assert.Contains("JustInfo(Clone) \"原来这周还没过完(获得一天)\"", screen);
        Assert.Contains("Day6 <day_unlocked>", screen);

        Gm.Coins = 30;   // the prologue's second and last day
        game.Run("tap " + Play.Building(BuildingNameType.ZIZHAI));
        game.Run("toggle " + Popup + "SwitchBtns/DaysToggle on");
        game.Run("click " + GetDay);
        Assert.Equal(9, Gm.Oppos);
        game.Run("tap " + Play.Building(BuildingNameType.ZIZHAI));
        game.Run("toggle " + Popup + "SwitchBtns/DaysToggle on");
        screen = Show(game, Popup);
        Assert.Contains("descTMP \"一周结束了，再也没有更多的时间了。\"", screen);
        Assert.DoesNotContain("getDaysBtn", screen);
    }

    [Fact]
    public void SpentStaminaTurnsMorningToAfternoonToEvening_DialMapDaysTabAndMusicFollow()
    {
        var game = Enter();
        var background = GameObject.Find("MapManager/Bg/background").GetComponent<SpriteRenderer>();
        var cloud = GameObject.Find(Me + "Top/Cloud").GetComponent<SkeletonAnimation>();
        var home = PoolManager.Instance.GetBuildingCtrlByKey(BuildingNameType.ZIZHAI);
        Assert.Equal(TimeType.Morning, MapManager.Instance.CurrentTime);   // 3 stamina
        Assert.Contains("Big <dial_Morning>", game.Run("show " + Me + "Top/Core/Oppo/OneDay"));
        Assert.Equal("mapBg_mor", background.sprite.name);

        Gm.Oppos = 2;
        game.Run("wait 1");
        Assert.Equal(TimeType.Afternoon, MapManager.Instance.CurrentTime);
        Assert.Contains("Big <dial_Afternoon>", game.Run("show " + Me + "Top/Core/Oppo/OneDay"));
        Assert.Equal("mapBg_aft", background.sprite.name);
        Assert.Equal("custom-skin[aft]", cloud.Skeleton.Skin.ToString());
        Assert.Equal("building_aft_ZIZHAI", home.buildingRenderer.sprite.name);
        Assert.Equal(2, AudioManager.Instance.currentDayNight);
        game.Run("tap " + Play.Building(BuildingNameType.ZIZHAI));
        game.Run("toggle " + Popup + "SwitchBtns/DaysToggle on");
        Assert.Contains("daysBg <daysBg_Afternoon>", Show(game, Popup));

        Gm.Oppos = 1;
        Assert.Equal(TimeType.Evening, MapManager.Instance.CurrentTime);
        Assert.Equal("mapBg_eve", background.sprite.name);
        Assert.Equal(3, AudioManager.Instance.currentDayNight);
        Gm.Oppos = 0;   // night: evening map, night music, the home offers a day
        Assert.Equal(TimeType.Evening, MapManager.Instance.CurrentTime);
        Assert.Equal(0, AudioManager.Instance.currentDayNight);
        Assert.Contains("HeadBg <daysTipsBg>", game.Run("show " + Play.Building(BuildingNameType.ZIZHAI)));
    }

    [Fact]
    public void PrologueGuideShowsEachStepWhenReached_HidesItWhenDone()
    {
        var game = Enter();
        Assert.Contains("infoText \"点击按钮赚取金币\"", Guide(game));
        Gm.Coins = 100;
        game.Run("click " + Me + "ClickBtn");
        game.Run("tap " + Play.Building(BuildingNameType.SISTER));
        Assert.Contains("infoText \"花费金币，把姐姐家实体化\"", Guide(game));
        game.Run("click " + LevelUp);
        Assert.DoesNotContain("infoText", Guide(game));
        game.Run("click " + LevelUp);
        game.Run("click " + LevelUp);
        Assert.Contains("infoText \"有事件发生了！点击姐姐家查看\"", Guide(game));
        game.Run("click " + Popup + "CloseBtn");
        game.Run("tap " + Play.Building(BuildingNameType.SISTER));
        Assert.Contains("infoText \"点击查看事件详情\"", Guide(game));
        game.Run("click " + Popup + "Panel/randomThingPanel_new/randomThingBtn");
        Assert.DoesNotContain("infoText", Guide(game));
        game.Run("click Dialogue Manager/Continue");
        game.Run("click Dialogue Manager/Continue");

        Gm.guideId = 5;   // as the nephew's dialogue leaves it
        game.Run("click " + Popup + "CloseBtn");
        game.Run("tap " + Play.Building(BuildingNameType.ZIZHAI));
        Assert.Contains("infoText \"花费金币，获得新的一天\"", Guide(game));
        game.Run("toggle " + Popup + "SwitchBtns/DaysToggle on");
        game.Run("click " + GetDay);
        Assert.DoesNotContain("infoText", Guide(game));

        Gm.guideId = 7;   // as the evening's dialogue leaves it
        game.Run("tap " + Play.Building(BuildingNameType.ZIZHAI));
        Assert.Contains("infoText \"点击结束本章\"", Guide(game));
    }

    [Fact]
    public void InfoMessagesKeepLastThree_TapRemoves_GoneAfter10s_LoadingOverlayCoversSceneChange()
    {
        var game = Enter();
        var overlay = LoadingManager.Instance.GetComponent<CanvasGroup>();
        Assert.Equal(0, overlay.alpha);   // faded out once Main started
        Assert.False(overlay.blocksRaycasts);

        for (int i = 1; i <= 4; i++)
            EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, null, new PassString("消息" + i));
        game.Run("wait 0.1");
        string infos = game.Run("show MainCanvas/Infos");
        Assert.DoesNotContain("消息1", infos);
        Assert.Contains("JustInfo(Clone)[0] \"消息2\" [button]", infos);
        Assert.Contains("JustInfo(Clone)[2] \"消息4\" [button]", infos);
        game.Run("click MainCanvas/Infos/JustInfo(Clone)[0]");
        Assert.DoesNotContain("消息2", game.Run("show MainCanvas/Infos"));
        game.Run("wait 10");
        Assert.DoesNotContain("消息", game.Run("show MainCanvas/Infos"));

        game.Run("click " + Me + "Test/OpenAll");   // reloads Main behind the overlay
        Assert.Equal(1, overlay.alpha);
        Assert.True(overlay.blocksRaycasts);
        game.Run("wait 1");
        Assert.Equal("Main", Engine.Scene);
        Assert.Equal(0, overlay.alpha);
        Assert.False(overlay.blocksRaycasts);
    }
}
