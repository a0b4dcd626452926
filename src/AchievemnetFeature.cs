using System;
using UnityEngine;

/// <summary>
/// 成就阶段类型。
/// </summary>
[Flags]
public enum AchievemnetFeature
{
    /// <summary>
    /// 无。
    /// </summary>
    None = 0,
    
    /// <summary>
    /// 进度阶段。
    /// </summary>
    Progress = 1 << 0,
    
    /// <summary>
    /// 进阶阶段。
    /// </summary>
    Advanced = 1 << 1,
}
