/*
 * Edits the QQ group send settings for the current product and user, and stores them as one record
 * through QQunGroupSettingDal under an MD5-hashed key. The constructor loads the stored record, or
 * a fresh one, into the controls. The add, edit and delete buttons change setting.QQunInfoList in
 * memory only, and nothing reaches the store until SaveSetting runs from Save or Test send.
 * SaveSetting validates first, then writes every choice back as short codes and saves. TestSend is
 * raised only after a successful save.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Controls;
using Norlanex.Suit.Lottery.DataAccess;
using Norlanex.Suit.Utilities.Entities;
using Norlanex.Suit.Utilities.Unities;

namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// QQ 群设置：要发送到的 QQ 群（添加/修改用 FormQQunNewAndEdit）、要发送的计划厅、发送格式与模式、自动发送、
    /// 只发送出号、附加内容和记录目录。保存在本地库（QQunGroupSettingDal，名称 MD5("QQunGroupSetting")），
    /// 取值用主控台发送时读的代码：是否 "Y"/"N"，格式 "T"（文字）/"I"（图片），附加内容位置 "B"（后）/"T"（前），
    /// 一对一模式 "AB"（计划厅按顺序对应群，数量须相同），否则 ""。
    /// 模式 "F" 显示“测试发送”（保存后触发 TestSend）。
    /// </summary>
    public partial class FormQQunSetting : FormEx
    {
        /// <summary>设置在本地库中的名称（MD5 前）</summary>
        public const string SettingName = "QQunGroupSetting";

        /// <summary>
        /// Halls offered for sending. When this is null, chkHalls stays empty and SaveSetting keeps
        /// the stored hall list instead of reading the boxes.
        /// </summary>
        private readonly List<ItemModel> items;
        /// <summary>
        /// The one record being edited. It is never null after LoadSetting, and neither is its
        /// QQunInfoList.
        /// </summary>
        private QQunGroupSetting setting;

        /// <summary>测试发送：设置保存后触发，由主控台按新设置发送一次</summary>
        public event EventHandler TestSend;

        public FormQQunSetting()
            : this(null, null)
        {
        }

        public FormQQunSetting(List<ItemModel> items)
            : this(items, null)
        {
        }

        /// <param name="items">可发送的计划厅</param>
        /// <param name="mode">"F"：显示测试发送</param>
        public FormQQunSetting(List<ItemModel> items, string mode)
        {
            // The controls must exist before LoadSetting fills them. items must also be assigned
            // first, because LoadSetting reads it to build chkHalls.
            InitializeComponent();
            this.items = items;
            this.btnTestSend.Visible = mode == "F";
            this.Icon = MessageBoxHelper.Provider.Icon;
            LoadSetting();
        }

        /// <summary>正在编辑的设置</summary>
        public QQunGroupSetting Setting
        {
            // Returns the live instance, so it also reflects in-memory changes that were never
            // saved, such as a deleted group.
            get { return setting; }
        }

        private static string Key
        {
            // The hash is computed on each read. Load and save use the same key, so both stay on
            // one record.
            get { return StringEncry.MD5Encry(SettingName); }
        }

        /// <summary>"Y"/"YES" 都表示是（新设置的默认值用 "YES"）</summary>
        private static bool IsYes(string value)
        {
            // Only the first letter counts: "Y", "YES" and "yes" give true, while null, "" and "N"
            // give false.
            return value != null && value.StartsWith("Y", StringComparison.OrdinalIgnoreCase);
        }

        private void LoadSetting()
        {
            // A missing record is replaced by a new one stamped with the current product, user and
            // time, so the form always has an object to bind.
            setting = new QQunGroupSettingDal().SingleOrDefaultByName(Key, JiHuaApp.Cache.ProductCode, JiHuaApp.Cache.UserID)
                ?? new QQunGroupSetting { ProductCode = JiHuaApp.Cache.ProductCode, CreateUserID = JiHuaApp.Cache.UserID, CreateTime = DateTime.Now };
            if (setting.QQunInfoList == null)
            {
                setting.QQunInfoList = new List<QQunInfo>();
            }
            RefreshQunList();
            // Stored halls are matched to items by title. A stored title that is no longer in
            // items is not shown, and it is dropped on the next save because SaveSetting rebuilds
            // the list from the checked boxes.
            var selected = new List<string>((setting.SendPlanList ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries));
            this.chkHalls.Items.Clear();
            if (items != null)
            {
                foreach (var item in items)
                {
                    this.chkHalls.Items.Add(item.Title, selected.Contains(item.Title));
                }
            }
            // The default "txt文本" is text, like "T".
            this.rdoText.Checked = (setting.SendFormat ?? "").StartsWith("T", StringComparison.OrdinalIgnoreCase);
            this.rdoImage.Checked = !this.rdoText.Checked;
            // The mode is one-to-one when the code contains "A". "AB" selects it, while "" or null
            // falls back to all-to-all.
            this.rdoOneToOne.Checked = (setting.SendPlanMode ?? "").Contains("A");
            this.rdoAllToAll.Checked = !this.rdoOneToOne.Checked;
            this.chkIsAutoSend.Checked = IsYes(setting.IsAutoSend);
            this.chkIsOnlySendOpenValue.Checked = IsYes(setting.IsOnlySendOpenValue);
            this.chkIsAttachContent.Checked = IsYes(setting.IsAttachContent);
            this.txtAttachContent.Text = setting.AttachContent ?? "";
            // The default "Bottom" is after the plan, like "B".
            this.rdoAttachBottom.Checked = (setting.AttachContentPosition ?? "B").StartsWith("B", StringComparison.OrdinalIgnoreCase);
            this.rdoAttachTop.Checked = !this.rdoAttachBottom.Checked;
            this.txtRecordDirectory.Text = setting.RecordDirectory ?? "";
        }

        /// <summary>
        /// Adds one row per group in list order, so a list box index is also an index into
        /// QQunInfoList; btnEdit_Click and btnDelete_Click rely on this.
        /// </summary>
        private void RefreshQunList()
        {
            this.lstQun.Items.Clear();
            foreach (var qun in setting.QQunInfoList)
            {
                this.lstQun.Items.Add(qun.QunName);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            using (var frm = new FormQQunNewAndEdit(setting, null))
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // The group returned by the dialog is stamped with the current product, user
                    // and time before the list is redrawn from setting.QQunInfoList.
                    frm.QunInfo.ProductCode = JiHuaApp.Cache.ProductCode;
                    frm.QunInfo.CreateUserID = JiHuaApp.Cache.UserID;
                    frm.QunInfo.CreateTime = DateTime.Now;
                    RefreshQunList();
                    // Selects the last row. If the list is empty this sets -1, which simply clears
                    // the selection.
                    this.lstQun.SelectedIndex = this.lstQun.Items.Count - 1;
                }
            }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            int index = this.lstQun.SelectedIndex;
            if (index < 0)
            {
                this.lbRemind.Text = "请先选择要修改的群！";
                return;
            }
            // Passes the group at the same index as the selected row, which holds because of how
            // RefreshQunList fills the list.
            using (var frm = new FormQQunNewAndEdit(setting, setting.QQunInfoList[index]))
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    RefreshQunList();
                    this.lstQun.SelectedIndex = index;
                }
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            int index = this.lstQun.SelectedIndex;
            if (index < 0)
            {
                this.lbRemind.Text = "请先选择要删除的群！";
                return;
            }
            // The removal is in memory only; the store changes on the next successful save. The
            // refresh also clears the selection.
            setting.QQunInfoList.RemoveAt(index);
            RefreshQunList();
        }

        /// <summary>把界面的选择写入设置并保存；不合规时显示原因并返回 false</summary>
        private bool SaveSetting()
        {
            var halls = new List<string>();
            if (items != null)
            {
                for (int i = 0; i < this.chkHalls.Items.Count; i++)
                {
                    if (this.chkHalls.GetItemChecked(i))
                    {
                        halls.Add((string)this.chkHalls.Items[i]);
                    }
                }
            }
            else
            {
                // Opened without the hall list: the halls chosen before stay.
                halls.AddRange((setting.SendPlanList ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries));
            }
            // Validation runs before any field is written, so a rejected save leaves setting
            // untouched. For example, three groups with two checked halls fail in one-to-one mode,
            // while all-to-all accepts any counts.
            if (this.rdoOneToOne.Checked && halls.Count != setting.QQunInfoList.Count)
            {
                this.lbRemind.Text = "一对一发送时，选择的计划厅个数必须与群的个数相同！";
                return false;
            }
            if (this.chkIsAttachContent.Checked && this.txtAttachContent.Text.Trim().Length == 0)
            {
                this.lbRemind.Text = "请填写附加内容！";
                return false;
            }
            // Halls are always joined with ',', even if the stored list used ';'.
            setting.SendPlanList = string.Join(",", halls.ToArray());
            setting.SendFormat = this.rdoText.Checked ? "T" : "I";
            setting.SendPlanMode = this.rdoOneToOne.Checked ? "AB" : "";
            // Flags are written as single "Y"/"N" letters, which IsYes reads back along with
            // longer forms such as "YES".
            setting.IsAutoSend = this.chkIsAutoSend.Checked ? "Y" : "N";
            setting.IsOnlySendOpenValue = this.chkIsOnlySendOpenValue.Checked ? "Y" : "N";
            setting.IsAttachContent = this.chkIsAttachContent.Checked ? "Y" : "N";
            setting.AttachContent = this.txtAttachContent.Text.Trim();
            setting.AttachContentPosition = this.rdoAttachBottom.Checked ? "B" : "T";
            setting.IsNeedSetPlanList = halls.Count > 0 ? "Y" : "N";
            // A blank box keeps the previous directory rather than clearing it.
            if (this.txtRecordDirectory.Text.Trim().Length > 0)
            {
                setting.RecordDirectory = this.txtRecordDirectory.Text.Trim();
            }
            setting.ProductCode = JiHuaApp.Cache.ProductCode;
            setting.CreateUserID = JiHuaApp.Cache.UserID;
            // If saving fails, setting already holds the new values in memory while the store
            // keeps the old ones. The error is logged and shown, and false is returned.
            try
            {
                new QQunGroupSettingDal().Save(Key, JiHuaApp.Cache.ProductCode, JiHuaApp.Cache.UserID, setting);
            }
            catch (Exception ex)
            {
                CommonHelper.WriteClientTxtErrLog("保存QQ群设置出错", ex);
                this.lbRemind.Text = "保存失败：" + ex.Message;
                return false;
            }
            this.lbRemind.Text = "设置已保存";
            return true;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveSetting();
        }

        private void btnTestSend_Click(object sender, EventArgs e)
        {
            // The test send only happens after a save succeeds, so the handler always works from
            // the settings just stored.
            if (SaveSetting() && TestSend != null)
            {
                TestSend(this, EventArgs.Empty);
            }
        }
    }
}
