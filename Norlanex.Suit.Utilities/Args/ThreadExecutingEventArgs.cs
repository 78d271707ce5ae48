using System;

namespace Norlanex.Suit.Utilities.Args
{
    /// <summary>
    /// 后台线程执行通知的类型
    /// </summary>
    public enum ExecutingNoticeType
    {
        /// <summary>
        /// 一轮计算完成：a pass of the work ended without the result it looked for.
        /// </summary>
        OnceComputeCompleted
    }

    /// <summary>
    /// 后台线程执行通知
    /// </summary>
    public class ThreadExecutingEventArgs : EventArgs
    {
        public ThreadExecutingEventArgs(ExecutingNoticeType noticeType)
        {
            NoticeType = noticeType;
        }

        /// <summary>通知类型</summary>
        public ExecutingNoticeType NoticeType { get; private set; }
    }
}
