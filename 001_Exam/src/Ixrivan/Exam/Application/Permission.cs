namespace Ixrivan.Exam.Application
{
    /// <summary>
    /// Permission 维护系统的身份
    /// </summary>
    public enum Permission
    {
        /// <summary>
        /// 最高管理人员 all
        /// </summary>
        Admin = 0,
        /// <summary>
        /// teacher
        /// </summary>
        Teacher = 1,
        /// <summary>
        /// 测试者User 
        /// </summary>
        User = 2
    }
}
