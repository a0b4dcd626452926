/// <summary>
/// Game-wide enums and one delegate shared by scripts and saved data. ProductSO stores ProductState
/// and ChapType; RandomThingSO stores RandomThingType, CurrentRTType, ChapType and PeopleKey; and
/// all three saved assets store BuildingNameType. MyDelegate takes an elmeria.Option, the type that
/// RandomThingSO keeps in its options list.
/// </summary>
public enum AchievementEffectType
{
    None = 0,
    ClickGainValue = 1,
    ClickGainRate = 2,
    AutoGainRate = 4,
    /// <summary>
    /// Values continue implicitly after AutoGainRate = 4, so OfflineGainTime is 5 and
    /// ChapterStartGain is 19. There is no Flags attribute, and 1 | 4 gives 5, which equals
    /// OfflineGainTime, so these values only work one at a time.
    /// </summary>
    OfflineGainTime,
    TrainingPropA,
    TrainingPropB,
    TrainingPropC,
    InitialPropA,
    InitialPropB,
    InitialPropC,
    WorkGain,
    InitialCash,
    AllProductPriceRate,
    BuyBookAllProp,
    BuyBookPriceRate,
    LearnMagicSpeedRate,
    BuyDayCoinRate,
    ChapterStartGain
}

public enum AchievementListenerType
{
    None,
    GoodChange,
    CoinChange,
    CashChange,
    ChapterChange,
    Dialogue,
    LearnMagic,
    BuyProduct,
    PropChange,
    Work,
    Training,
    ResolveProblem
}

public enum AdsGainType
{
    None,
    Offline,
    DayEight,
    GainBuff
}

public enum AlignType
{
    Middle,
    Up,
    Down,
    Left,
    Right,
    Left_Up,
    Right_Up,
    Left_Down,
    Right_Down
}

public enum BuildingNameType
{
    NONE,
    ZIZHAI,
    EX,
    SISTER,
    FRIEND1,
    CHICKEN_STORE,
    PRODUCT_STORE,
    BOOK_STORE,
    PARK,
    TEA_SHOP,
    MOVIE_PLACE,
    COMMUNITY_CENTER,
    SPORTS_GROUND,
    SPORTS_STORE,
    PRIMARY_SCHOOL
}

public enum BuildingState
{
    Not_Unlocked,
    Wait_Unlocked,
    Unlocked
}

public enum BuildingTapType
{
    None = 0,
    /// <summary>
    /// Each member is its own bit, so taps can be combined, for example Store | Item = 16 + 1024 =
    /// 1040. Without the Flags attribute, ToString on such a combination prints the number instead
    /// of the names.
    /// </summary>
    SelfHome = 1 << 0,
    Building = 1 << 1,
    Mission = 1 << 2,
    Work = 1 << 3,
    Store = 1 << 4,
    Box = 1 << 5,
    CashBox = 1 << 6,
    Seal = 1 << 7,
    Randomthing = 1 << 8,
    People = 1 << 9,
    Item = 1 << 10,
    Magic = 1 << 11,
    Course = 1 << 12,
    Training = 1 << 13,
    ChapterEnd = 1 << 14,
    GainBuff = 1 << 15
}

public enum BuildingType
{
    AutoGain,
    ImproveGain,
    SelfHome,
    Work,
    Store,
    BookStore
}

public enum ChapLoadType
{
    ToNext,
    ReplayNow,
    ReplayGame
}

public enum ChapTarget
{
    None,
    Love,
    Work,
    Magic,
    Freedom
}

public enum ChapType
{
    None = 0,
    Chap1 = 1,
    Chap2 = 2,
    Chap3 = 3,
    Chap4 = 4,
    Chap5 = 5,
    /// <summary>
    /// Pre is -1 even though it is declared last, and each Chap value equals its chapter number, so
    /// (int)ChapType.Chap3 is 3.
    /// </summary>
    Pre = -1
}

[System.Flags]
public enum ConditionType
{
    None = 0,
    Value = 1 << 1,
    Product = 1 << 2,
    Magic = 1 << 3
}

public enum CurrentRTType
{
    Hide = 0,
    Show = 1,
    Show_Detail = 2,
    End = 10
}

public enum LevelOneType
{
    Prop_A = 0,
    Prop_B = 1,
    /// <summary>
    /// Prop_C is 4, which leaves 2 and 3 unnamed. PropType uses the same three values, so casting
    /// between LevelOneType and PropType keeps A, B and C matched.
    /// </summary>
    Prop_C = 4
}

public enum MainResourceType
{
    Coin,
    Oppo,
    Cash
}

public enum MissionEndType
{
    MissionDialogueEnd,
    BeBeginnerMagician
}

public enum MissionTriggerType
{
    BuildingLevel
}

public enum MusicType
{
    BOOK_AND_SETTING,
    CLICK_POP,
    CLICK_CLOSE,
    BUILDING_LEVEL_ONE,
    ACHIEVE_GET,
    USE_MAGIC
}

public delegate void MyDelegate(elmeria.Option inOption);

public enum OptionType
{
    None,
    Hide,
    Show,
    Always
}

public enum PeopleKey
{
    None,
    nephew,
    ex,
    girl1,
    friend1,
    sister,
    chickenMan,
    ex_girl1,
    uncle,
    superUncle
}

public enum ProductState
{
    NOT_BUY,
    HAS_BUY,
    HAS_CONSUME,
    HAS_BUY_OTHER
}

public enum PropType
{
    Prop_A = 0,
    Prop_B = 1,
    Prop_C = 4
}

public enum RandomThingType
{
    Normal,
    Mission,
    Always
}

public enum ReleasePlatform
{
    None,
    TapTap
}

public enum TapShowPriority
{
    Low,
    Middle,
    High
}

public enum TimeType
{
    Morning,
    Afternoon,
    Evening
}

public enum TipsType
{
    None,
    Ads,
    End
}
