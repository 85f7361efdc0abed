namespace Ixrivan.Exam.Application
{
    public enum Info
    {
        /// <summary>
        /// 普通信息
        /// </summary>
        Message,
        /// <summary>
        /// 提醒信息
        /// </summary>
        Alarm,
        /// <summary>
        /// 警示信息
        /// </summary>
        Alert
    }
}
