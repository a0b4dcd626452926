namespace AntiAddiction.OpenSource {
    /// <summary>
    /// 用户类型
    /// </summary>
    public enum AntiAddictionUserType {
        /// <summary>
        /// 未知
        /// </summary>
        USER_TYPE_UNKNOWN = 0,

        /// <summary>
        /// 未成年
        /// </summary>
        USER_TYPE_CHILD = 1,

        /// <summary>
        /// 青少年
        /// </summary>
        USER_TYPE_TEEN = 2,

        /// <summary>
        /// 少年
        /// </summary>
        USER_TYPE_YOUNG = 3,

        /// <summary>
        /// 成人
        /// </summary>
        USER_TYPE_ADULT = 4
    };
}
