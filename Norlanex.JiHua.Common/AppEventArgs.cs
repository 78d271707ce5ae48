using System;

namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 程序消息总线的消息
    /// </summary>
    public class AppEventArgs : EventArgs
    {
        /// <summary>
        /// 接收消息的模块
        /// </summary>
        public AppModuleEnum Target { get; set; }
        public AppMessType MessType { get; set; }
        /// <summary>
        /// 消息名称
        /// </summary>
        public string MessString { get; set; }
        /// <summary>
        /// 发出消息的模块
        /// </summary>
        public AppModuleEnum Source { get; set; }
        /// <summary>
        /// 附带的数据
        /// </summary>
        public object Data { get; set; }
    }
}
