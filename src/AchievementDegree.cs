/// <summary>
/// 进度阶段进度类型。
/// </summary>
public enum AchievementDegree
{
    /// <summary>
    /// 普通。
    /// </summary>
    Beginner,
    
    /// <summary>
    /// 低级。
    /// </summary>
    Low,
    
    /// <summary>
    /// 中级。
    /// </summary>
    Middle,
    
    /// <summary>
    /// 高级。
    /// </summary>
    High
}
