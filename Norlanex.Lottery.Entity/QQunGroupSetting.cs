/*
 * Holds the sending settings for one group named by QQGroupName, along with its list of QQunInfo
 * entries. The constructor gives every field a default except QQGroupName, ProductCode,
 * CreateUserID and CreateTime. Switch-like settings are stored as "YES"/"NO" strings, so readers
 * must compare text rather than booleans.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace Norlanex.Lottery.Entity {
    public class QQunGroupSetting {
        public string QQGroupName { get; set; }
        public string RecordDirectory { get; set; }
        public string SendFormat { get; set; }
        public string ProductCode { get; set; }
        /// <summary>
        /// 是否只发送出号
        /// </summary>
        public string IsOnlySendOpenValue { get; set; }
        /// <summary>
        /// 是否自动发送数据
        /// </summary>
        public string IsAutoSend { get; set; }
        /// <summary>
        /// 是否需要记录对应的计划到字段中
        /// </summary>
        public string IsNeedSetPlanList { get; set; }
        /// <summary>
        /// 发送对应的计划列表
        /// </summary>
        public string SendPlanList { get; set; }
        /// <summary>
        /// 发送计划的模式
        /// </summary>
        public string SendPlanMode { get; set; }
        /// <summary>
        /// 是否添加附加内容
        /// </summary>
        public string IsAttachContent { get; set; }
        /// <summary>
        /// 附加内容
        /// </summary>
        public string AttachContent { get; set; }
        /// <summary>
        /// 附加内容的位置
        /// </summary>
        public string AttachContentPosition { get; set; }
        public int CreateUserID { get; set; }
        /// <summary>
        /// Unless a caller sets it, this stays DateTime.MinValue, because the constructor never
        /// assigns it.
        /// </summary>
        public DateTime CreateTime { get; set; }
        public List<QQunInfo> QQunInfoList { get; set; }


        public QQunGroupSetting() {
            // Starting with an empty list means callers can add entries without checking for null
            // first.
            this.QQunInfoList = new List<QQunInfo>();
            // The default record folder is a Data subfolder of the application base directory; the
            // folder is only named here, not created.
            this.RecordDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
            this.SendFormat = "txt文本";
            // By default only the drawn values are sent, and automatic sending is off.
            this.IsOnlySendOpenValue = "YES";
            this.IsAutoSend = "NO";
            this.IsNeedSetPlanList = "NO";
            this.SendPlanList = "";
            this.SendPlanMode = "";
            this.IsAttachContent = "NO";
            this.AttachContent = "";
            // With attaching turned off by default, this "Bottom" position only matters once
            // IsAttachContent is set to "YES".
            this.AttachContentPosition = "Bottom";
        }
    }
}
