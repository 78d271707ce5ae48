/*
 * Runs a small dialog that adds a named entry to a setting's QQunInfoList or renames an entry
 * already in it. The caller passes the setting and either null for add mode or an existing entry
 * for edit mode. The OK handler checks the trimmed name against every entry in the list, then
 * changes the list or the entry directly and sets DialogResult to OK, after which the caller reads
 * QunInfo. A failed check shows a reminder and returns without changing anything.
 */
namespace Norlanex.JiHua.Common
{
    using Norlanex.Lottery.Entity;
    using Norlanex.Suit.Controls;
    using Norlanex.Suit.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    public class FormQQunNewAndEdit : FormEx
    {
        private System.ComponentModel.IContainer components = null;
        private Norlanex.Suit.Controls.LabelEx lbMessage;
        private Norlanex.Suit.Controls.TextBoxEx txtQunName;
        private Norlanex.Suit.Controls.LabelEx lbRemind;
        private Norlanex.Suit.Controls.ButtonEx btnOk;
        /// <summary>
        /// Stays null in add mode until OK succeeds, then holds the newly created entry; in edit
        /// mode it is the caller's entry that gets renamed.
        /// </summary>
        private QQunInfo qunInfo;
        private QQunGroupSetting setting;
        /// <summary>
        /// Set only by the constructor, from whether an entry was passed; btnOk_Click uses it to
        /// choose between renaming and appending.
        /// </summary>
        private bool isEdit;
        public QQunInfo QunInfo
        {
            get { return qunInfo; }
            set { qunInfo = value; }
        }
        public QQunGroupSetting Setting
        {
            get { return setting; }
            set { setting = value; }
        }
        public bool IsEdit
        {
            get { return isEdit; }
            set { isEdit = value; }
        }
        public FormQQunNewAndEdit(QQunGroupSetting setting, QQunInfo info)
        {
            // Must run first, because it creates txtQunName, which edit mode fills below. It also
            // sets a default title that both branches then replace.
            this.InitializeComponent();
            this.Setting = setting;
            // A null info selects add mode. Otherwise the form edits that object and pre-fills its
            // name.
            if (info == null)
            {
                this.Text = Language.StrQunNew;
                this.IsEdit = false;
            }
            else
            {
                this.Text = Language.StrQunEdit;
                this.QunInfo = info;
                this.txtQunName.Text = info.QunName;
                this.IsEdit = true;
            }

            //设置ICON
            this.Icon = MessageBoxHelper.Provider.Icon;
            this.StartPosition = FormStartPosition.CenterParent;
        }
        /// <summary>
        /// The blank-name check runs before the mode branch, so both modes reject it. Each failed
        /// check returns before DialogResult is set, so the dialog stays open for another attempt.
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // Whitespace-only input trims to empty and is rejected.
            if (string.IsNullOrEmpty(this.txtQunName.Text.Trim()))
            {
                CommonHelper.ShowRemindMessage(Language.StrQunNameNull, 3000);
                return;
            }
            if (this.IsEdit)
            {
                // Trimmed input is compared, so "abc " against stored "abc" counts as unchanged.
                if(this.txtQunName.Text.Trim() == this.QunInfo.QunName)
                {
                    CommonHelper.ShowRemindMessage(Language.StrQunNameChangeIsNull, 3000);
                    return ;
                }
                // Runs only after the unchanged-name check, so an unchanged name gets its own
                // message and is never reported as a duplicate of itself.
                foreach (QQunInfo other in this.Setting.QQunInfoList)
                {
                    // The reference check skips the entry being renamed, so it is never counted as
                    // its own duplicate. Names are compared after trimming and are case-sensitive.
                    if((other != this.QunInfo) && (other.QunName == this.txtQunName.Text.Trim()))
                    {
                        CommonHelper.ShowRemindMessage(Language.StrQunNameLoopEdit, 3000);
                        return ;
                    }
                }
                // Renames the shared object in place, so the entry already in QQunInfoList changes
                // without being re-added.
                this.QunInfo.QunName = this.txtQunName.Text.Trim();
                base.DialogResult = DialogResult.OK;
            }
            else
            {
                foreach (QQunInfo other in this.Setting.QQunInfoList)
                {
                    // In add mode QunInfo is still null unless a caller set it, so this reference
                    // check excludes nothing and any equal stored name is rejected.
                    if ((other != this.QunInfo) && (other.QunName == this.txtQunName.Text.Trim()))
                    {
                        CommonHelper.ShowRemindMessage(Language.StrQunNameLoop, 3000);
                        return;
                    }
                }
                QQunInfo newInfo = new QQunInfo();
                // Copies the setting's QQGroupName onto the new entry, so it carries the same
                // value as the list it joins.
                newInfo.QQGroupName = this.Setting.QQGroupName;
                newInfo.QunName = this.txtQunName.Text.Trim();
                this.QunInfo = newInfo;
                // The new entry is appended before OK is returned, so the caller finds it in both
                // Setting.QQunInfoList and QunInfo.
                this.Setting.QQunInfoList.Add(this.QunInfo);
                base.DialogResult = DialogResult.OK;
            }
        }
        
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Only the two labels are constructed with components. The text box and button sit in
            // Controls, so base.Dispose handles them through the control tree.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Called whether or not disposing is true, so the base form always releases its own
            // resources.
            base.Dispose(disposing);
        }
        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lbMessage = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.txtQunName = new Norlanex.Suit.Controls.TextBoxEx();
            this.lbRemind = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.btnOk = new Norlanex.Suit.Controls.ButtonEx();
            this.SuspendLayout();
            // 
            // lbMessage
            // 
            this.lbMessage.AutoSize = true;
            this.lbMessage.BackColor = System.Drawing.Color.Transparent;
            this.lbMessage.FixedSize = false;
            this.lbMessage.ForeColor = System.Drawing.Color.Gray;
            this.lbMessage.IsPaintingByControl = true;
            this.lbMessage.LineDistance = 5;
            this.lbMessage.Location = new System.Drawing.Point(17, 35);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new System.Drawing.Size(101, 12);
            this.lbMessage.TabIndex = 0;
            this.lbMessage.Text = "群名称：";
            // 
            // txtQunName
            // 
            this.txtQunName.ActiveBorderColor = System.Drawing.Color.OrangeRed;
            this.txtQunName.ActiveBorderWidth = 1;
            this.txtQunName.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.txtQunName.DisabledImage = null;
            this.txtQunName.HoverImage = null;
            this.txtQunName.Image = null;
            this.txtQunName.Location = new System.Drawing.Point(19, 59);
            this.txtQunName.MouseDownImage = null;
            this.txtQunName.Name = "txtQunName";
            this.txtQunName.PlaceHolder = "";
            this.txtQunName.Size = new System.Drawing.Size(252, 22);
            this.txtQunName.TabIndex = 17;
            // 
            // lbRemind
            // 
            this.lbRemind.AutoSize = true;
            this.lbRemind.BackColor = System.Drawing.Color.Transparent;
            this.lbRemind.FixedSize = false;
            this.lbRemind.ForeColor = System.Drawing.Color.Gray;
            this.lbRemind.IsPaintingByControl = true;
            this.lbRemind.LineDistance = 5;
            this.lbRemind.Location = new System.Drawing.Point(20, 94);
            this.lbRemind.Name = "lbRemind";
            this.lbRemind.Size = new System.Drawing.Size(257, 12);
            this.lbRemind.TabIndex = 18;
            this.lbRemind.Text = "提示：一个群名称可存储无限多个群号码";
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.BaseColor = System.Drawing.Color.OrangeRed;
            this.btnOk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.ImageHeight = 0;
            this.btnOk.ImageOffSet = 10;
            this.btnOk.IsListBoxItemAutoSize = true;
            this.btnOk.IsPaintBackWhenHove = true;
            this.btnOk.IsPaintTextWhenAway = false;
            this.btnOk.Location = new System.Drawing.Point(92, 118);
            this.btnOk.Name = "btnOk";
            this.btnOk.Radius = 4;
            this.btnOk.RenderStyle = Norlanex.Suit.Controls.ControlRenderStyle.Default;
            this.btnOk.RoundStyle = Norlanex.Suit.Controls.ControlRoundStyle.All;
            this.btnOk.Size = new System.Drawing.Size(53, 26);
            this.btnOk.TabIndex = 31;
            this.btnOk.Text = "确定";
            this.btnOk.UnEnabledForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(194)))), ((int)(((byte)(194)))));
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // FormQQunNewAndEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(283, 165);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lbRemind);
            this.Controls.Add(this.txtQunName);
            this.Controls.Add(this.lbMessage);
            this.IsHiddenBottomLine = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormQQunNewAndEdit";
            this.StateBarHeight = 0;
            this.StateBarType = ((Norlanex.Suit.Controls.StateBarType)(((System.Byte)(((Norlanex.Suit.Controls.StateBarType.None | Norlanex.Suit.Controls.StateBarType.ColorActive) 
            | Norlanex.Suit.Controls.StateBarType.ColorStandard)))));
            this.Text = "添加群名称";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
