// Jobs 3 and 19: a new game or the saved one, saves on actions and every minute, a restarted host continuing.
using elmeria;
using UnityEngine;
using Xunit;
using ZalviRix;
using static Play;

public class SaveTests
{
    [Fact]
    public void ActionsSaveThePlayedGame_ARestartedHostContinuesItAsItWas()
    {
        string dir = Play.NewDataDir();
        var game = Play.Enter(dir);
        var gm = Gm;
        var data = DataManager.Instance;
        Assert.Equal(0, LevelManager.Instance.CurrentLevel);   // no save yet: a new game, the prologue
        Assert.Equal(0, gm.Coins);
        Assert.Equal(3, gm.Oppos);

        gm.PropA = 4;
        data.AddPeopleHeart("sister");                           // the sister's first heart reveals sister_gift
        data.GetProductByKey("flowerA").ProductState = ProductState.HAS_BUY;
        data.ActiveCourse("basicMagicBook");
        data.GetCourseByKey("basicMagicBook").currentProcess = 40;
        data.GetMagicByKey("basicMagic").IsActive = true;
        gm.Coins = 120;                                          // reaches "小有积蓄" (coin_1): the achievements are saved
        game.Run("tap " + Play.Building(BuildingNameType.ZIZHAI));    // buy a day: 10 coins, +3 stamina
        game.Run("toggle " + Popup + "SwitchBtns/DaysToggle on");
        game.Run("click " + Popup + "Panel/DaysPanel/getDaysBtn");
        game.Run("click " + Me + "ClickBtn");                         // the sister's house is offered
        game.Run("tap " + Play.Building(BuildingNameType.SISTER));    // build the sister's house: 5 coins, the game is saved
        game.Run("click " + Popup + "Panel/BuildingPanel/LevelUpBtn");
        game.Run("wait 1");
        Assert.Contains("{SISTER Unlocked lv1}", game.Run("show MapManager"));

        game = Play.Boot(dir);                                   // the host starts again: straight into the saved game
        game.Run("wait 2");
        gm = Gm;
        data = DataManager.Instance;
        Assert.Equal("Main", Engine.Scene);
        Assert.InRange(gm.Coins, 105, 110);                     // 105 saved, then the sister's income
        Assert.Equal(6, gm.Oppos);
        Assert.Equal(1, gm.currentConsumeIndex);
        Assert.Equal(4, gm.PropA);
        Assert.Equal(0, LevelManager.Instance.CurrentLevel);
        Assert.False(data.GetAchievementByKey("chapter_1").IsActive);   // still the prologue
        Assert.Contains("序章", game.Run("show MainCanvas/Panel/MePanel/Top/Core/Oppo/Chapter"));
        Assert.Contains("{SISTER Unlocked lv1}", game.Run("show MapManager"));
        Assert.Equal(1, data.GetPeopleHeartNum("sister"));
        Assert.Equal(CurrentRTType.Show, data.GetRandomthingByKey("sister_gift").currentRTType);
        Assert.Equal(ProductState.HAS_BUY, data.GetProductByKey("flowerA").ProductState);
        Assert.True(data.GetCourseByKey("basicMagicBook").isActive);
        Assert.Equal(40, data.GetCourseByKey("basicMagicBook").currentProcess);
        Assert.True(data.HasLearnedMagic("basicMagic"));
        Assert.Contains("basicMagic", gm.magicActiveList);
        Assert.True(data.GetAchievementByKey("coin_1").IsActive);
    }

    [Fact]
    public void MainViewSavesEveryMinute_NotBefore()
    {
        string dir = Play.NewDataDir();
        var game = Play.Enter(dir);
        Gm.Coins = 42;                         // earned without an action that saves
        game.Run("wait 50");
        game = Play.Boot(dir);
        game.Run("wait 2");
        Assert.Equal(0, Gm.Coins);

        Gm.Coins = 42;
        game.Run("wait 61");
        game = Play.Boot(dir);
        game.Run("wait 2");
        Assert.Equal(42, Gm.Coins);
    }
}
