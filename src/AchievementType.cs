/// <summary>
/// 成就类型。
/// </summary>
public enum AchievementType
{
    /// <summary>
    /// 无类型。
    /// </summary>
    None,

    /// <summary>
    /// 单个人物好感度达到X。
    /// </summary>
    SinglePeopleGoodToX,

    /// <summary>
    /// X章节所有人物好感度达到X。
    /// </summary>
    XChapterAllGoodToX,

    /// <summary>
    /// 到达第X章。
    /// </summary>
    ReachXChapter,

    /// <summary>
    /// 查看所有人物对话。
    /// </summary>
    LookAllPeopleDialogue,

    /// <summary>
    /// 累计获得X金币。
    /// </summary>
    TotalReachXCoin,

    /// <summary>
    /// 拥有X现金。
    /// </summary>
    HasXCash,

    /// <summary>
    /// 累计获得X现金。
    /// </summary>
    TotalXCash,

    /// <summary>
    /// 学会所有魔法。
    /// </summary>
    LearnAllMagic,

    /// <summary>
    /// 一局游戏内学会所有魔法。
    /// </summary>
    OneGameLearnAllMagic,

    /// <summary>
    /// 一局游戏内购买所有商品。
    /// </summary>
    OneGameBuyAllProduct,

    /// <summary>
    /// 属性达到X。
    /// </summary>
    PropReachX,

    /// <summary>
    /// 工作X次。
    /// </summary>
    WorkXTime,

    /// <summary>
    /// 训练X次。
    /// </summary>
    TrainingXTime,

    /// <summary>
    /// 用魔法解决X件事。
    /// </summary>
    ResolveXThingByMagic
}
