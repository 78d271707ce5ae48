/*
 * A WinForms dialog that either looks up a team by its number so the user can apply to join it,
 * or, in create mode, registers a new team under the typed name. In search mode, btnSearch_Click
 * checks the input, clears old results, shows a progress dialog, subscribes a one-shot completion
 * handler and then starts the asynchronous search. The handler closes the progress dialog, stores
 * the response in results and turns on the join button only for a found team whose isExis value is
 * not "false". btnAdd_Click then either sends a join application built from results or sends a
 * create request, and closes the dialog in both cases. The results field is the state the two
 * click handlers share, so a search has to complete before a join can be sent.
 */
using System;
using System.Collections.Generic;
using NorlaNex.Suit.IM;
using NorlaNex.Suit.IM.CpCommon;
using Norlanex.Suit.Utilities;
using NorlaNex.Suit.IM.Core.Protocol;
using Norlanex.Lottery.Entity;
using Norlanex.JiHua.Common;
using Newtonsoft.Json;
using Norlanex.Suit.Controls;
using Norlanex.Suit.Core;
using System.Drawing;
using System.Windows.Forms;
using Norlanex.Suit.Resources;
using NorlaNex.Suit.IM.Core;

namespace NorlaNex.Suit.IM.CpCommon
{
    public class FormHallSearch : FormEx
    {
        /// <summary>
        /// False means search-and-join mode; true means create mode.
        /// </summary>
        private bool isAdd = false;
        /// <summary>
        /// Key/value pairs from the last search response; null before any search and again as soon
        /// as a new search starts, and read by btnAdd_Click in join mode.
        /// </summary>
        private Dictionary<string, string> results;

        /// <summary>
        /// Leaves isAdd false, so the form opens in search mode; unlike the other constructor, this
        /// one also passes the number box to SetTextIntValue.
        /// </summary>
        public FormHallSearch()
        {
            InitializeComponent();
            this.Icon = ImageReader.AppIcon;
            // The join button stays disabled until a search finds a joinable team.
            this.btnAdd.Enabled = false;
            this.IsHiddenBottomLine = true;
            this.IsProcessBrush = false;
            CommonHelper.SetTextIntValue(txtHallNumber, "0");
        }

        /// <summary>
        /// With isAdd true, the form is reconfigured for creating a team: search is hidden and the
        /// action button is enabled at once, because creating a team needs no lookup first.
        /// </summary>
        public FormHallSearch(bool isAdd)
        {
            this.InitializeComponent();
            this.isAdd = isAdd;
            this.Icon = Norlanex.JiHua.Common.ImageReader.AppIcon;

            this.btnAdd.Enabled = false;

            this.IsHiddenBottomLine = true;
            this.IsProcessBrush = false;
            if (isAdd)
            {
                this.btnSearch.Visible = false;
                // Fills the space of the hidden search button: 17 + 285 = 302, close to its right
                // edge at 249 + 54 = 303.
                this.txtHallNumber.Width = 285;
                this.txtHallNumber.PlaceHolder = "请输入完整的团队号便于搜索";
                this.Text = "创建团队";
                this.lbDes.Text = "您还未创建过专属团队，赶快创建一个吧";
                this.btnAdd.Text = "创建";
                this.btnAdd.Enabled = true;
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            if (CommonHelper.ShowEmptyMessage(txtHallNumber, "请输入一个团队账号"))
            {
                return;
            }
            // Clears the previous lookup so values from an earlier search are not reused; join
            // waits for the new answer.
            this.results = null;
            this.btnAdd.Enabled = false;
            // The returned closeAction is kept so the completion handler can close the progress
            // dialog later.
            var closeAction = CommonHelper.ShowProcessDialog("正在加载团队信息", false);
            string statusMessage = null;
            // Captured at click time, so the not-found messages show the number that was searched
            // even if the box is edited before the answer arrives.
            string hallNumber = this.txtHallNumber.Text.Trim();
            // Declared as null before the lambda is assigned so that the lambda can refer to
            // itself when unsubscribing.
            IMSimpleActionEventHandler handler = null;

            handler = (actioninfo) =>
            {
                // The handler removes itself first, so each search reacts to one completion only
                // and handlers from repeated clicks do not pile up.
                App.SearchRoomByNewUserComplated -= handler;

                // The progress dialog is closed first, before the label and button are updated for
                // the result.
                CommonHelper.BeginInvoke(closeAction, true);

                CommonHelper.BeginInvoke(delegate
                {
                    // The whole response dictionary is kept, because btnAdd_Click later reads
                    // roomid, bossId, applyName, applyImg, content and roomName from it.
                    this.results = actioninfo.GetResponseValue("memCount");
                    // The indexer throws KeyNotFoundException if the response lacks
                    // info_result_code; "1" means a team was found.
                    string code = results["info_result_code"];
                    if (code == "1")
                    {
                        //有团队
                        if (results["isExis"] == "false")
                        {
                            this.btnAdd.Enabled = false;
                            this.lbDes.ForeColor = Color.OrangeRed;
                            this.lbDes.Text = string.Format("团队[{0}]属于团队[{1}],无法申请加入该团队", results["roomName"], results["bossName"]);
                            return;
                        }
                        else
                        {
                            this.lbDes.Text = string.Format("{0}[{1}]", results["roomName"], results["bossName"]);
                            this.btnAdd.Enabled = true;
                            this.lbDes.ForeColor = Color.Green;
                        }
                    }
                    else if (code == ((int)CodeType.信息不存在).ToString())
                    {
                        this.btnAdd.Enabled = false;
                        this.lbDes.ForeColor = Color.OrangeRed;
                        this.lbDes.Text = string.Format("团队[{0}]不存在,无法加入", hallNumber);
                    }
                    else
                    {
                        this.btnAdd.Enabled = false;
                        this.lbDes.ForeColor = Color.OrangeRed;
                        // Reset on every failed search, so a message captured by an earlier search
                        // is not shown again.
                        statusMessage = "";
                        if (this.results.ContainsKey("statusMessage"))
                        {
                            statusMessage = this.results["statusMessage"];
                        }
                        // A missing or empty statusMessage falls back to the not-found text.
                        this.lbDes.Text = string.IsNullOrEmpty(statusMessage) ? string.Format("团队[{0}]不存在,无法加入", hallNumber) : statusMessage;
                    }
                }, true);
            };

            // Subscribes before starting the request, so a completion raised during
            // SearchRoomByNewUserAsync is not missed.
            App.SearchRoomByNewUserComplated += handler;

            App.SearchRoomByNewUserAsync(hallNumber);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (this.isAdd)
            {
                // Create mode checks only that the trimmed name is not empty; the name is sent
                // without any lookup.
                if (string.IsNullOrEmpty(this.txtHallNumber.Text.Trim()))
                {
                    CommonHelper.ShowRemindMessage("输入的团队名称不能为空", 2000);
                    return;
                }
                ChangeRoom change = new ChangeRoom();
                // Marked as a registration, and carrying the trimmed name and the cached product
                // code.
                change.type = NorlaNex.Suit.IM.Core.Protocol.type.Registory;

                change.RoomName = this.txtHallNumber.Text.Trim();
                change.ProductCode = Norlanex.JiHua.Common.JiHuaApp.Cache.ProductCode;
                // The dialog closes right away without waiting for the result of the request.
                App.ChangRoomInfoAysnc(change, "");
                this.Close();
            }
            else
            {
                // Join mode reads the keys from the last search; the button is enabled only after
                // a result with code "1".
                FormApplyNotice.SendRoomApplyNotice(results["roomid"], results["bossId"], results["applyName"], results["applyImg"], results["content"], "");
                CommonHelper.ShowRemindMessage(string.Format("已经向团队[{0}]发送申请请耐心等待", results["roomName"]), 2000);
                this.Close();
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components is created in InitializeComponent and holds the two labels built with it,
            // so disposing it releases them too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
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
            this.panelConent = new Norlanex.Suit.Controls.PanelEx();
            this.btnAdd = new Norlanex.Suit.Controls.ButtonEx();
            this.lbDes = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.btnSearch = new Norlanex.Suit.Controls.ButtonEx();
            this.txtHallNumber = new Norlanex.Suit.Controls.TextBoxEx();
            this.lbName = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.panelConent.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelConent
            // 
            this.panelConent.BackColor = System.Drawing.Color.Transparent;
            this.panelConent.BackgroundColor1 = System.Drawing.Color.FromArgb(250, 250, 250);
            this.panelConent.BackgroundColor2 = System.Drawing.Color.FromArgb(240, 240, 240);
            this.panelConent.BackgroundColor3 = System.Drawing.Color.FromArgb(240, 240, 240);
            this.panelConent.BorderColor = System.Drawing.Color.Empty;
            this.panelConent.BorderStyle = Norlanex.Suit.Controls.ControlBorderStyle.None;
            this.panelConent.Controls.Add(this.btnAdd);
            this.panelConent.Controls.Add(this.lbDes);
            this.panelConent.Controls.Add(this.btnSearch);
            this.panelConent.Controls.Add(this.txtHallNumber);
            this.panelConent.Controls.Add(this.lbName);
            this.panelConent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelConent.FixedWidth = 0;
            this.panelConent.InnerBorderColor = System.Drawing.Color.Empty;
            this.panelConent.IsHasFixedWidth = false;
            this.panelConent.IsPaintByControl = false;
            this.panelConent.IsVertical = true;
            this.panelConent.Location = new System.Drawing.Point(2, 25);
            this.panelConent.Name = "panelConent";
            this.panelConent.Radius = 0;
            this.panelConent.RoundStyle = Norlanex.Suit.Controls.ControlRoundStyle.None;
            this.panelConent.Size = new System.Drawing.Size(335, 193);
            this.panelConent.TabIndex = 0;
            // 
            // btnAdd
            // 
            this.btnAdd.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(111)))), ((int)(((byte)(168)))));
            this.btnAdd.ImageHeight = 0;
            this.btnAdd.ImageOffSet = 10;
            this.btnAdd.IsListBoxItemAutoSize = true;
            this.btnAdd.IsPaintBackWhenHove = true;
            this.btnAdd.IsPaintTextWhenAway = false;
            this.btnAdd.Location = new System.Drawing.Point(220, 137);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.RenderStyle = Norlanex.Suit.Controls.ControlRenderStyle.StandardBlue;
            this.btnAdd.Size = new System.Drawing.Size(83, 26);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "加入";
            this.btnAdd.UnEnabledForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(194)))), ((int)(((byte)(194)))));
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lbDes
            // 
            this.lbDes.BackColor = System.Drawing.Color.Transparent;
            this.lbDes.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbDes.FixedSize = false;
            this.lbDes.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(70)))), ((int)(((byte)(70)))));
            this.lbDes.IsPaintingByControl = false;
            this.lbDes.LineDistance = 10;
            this.lbDes.Location = new System.Drawing.Point(18, 94);
            this.lbDes.Name = "lbDes";
            this.lbDes.Size = new System.Drawing.Size(285, 40);
            this.lbDes.TabIndex = 3;
            this.lbDes.Text = "请输入团队账号后点搜索，查找团队";
            // 
            // btnSearch
            // 
            this.btnSearch.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(111)))), ((int)(((byte)(168)))));
            this.btnSearch.ImageHeight = 0;
            this.btnSearch.ImageOffSet = 10;
            this.btnSearch.IsListBoxItemAutoSize = true;
            this.btnSearch.IsPaintBackWhenHove = true;
            this.btnSearch.IsPaintTextWhenAway = false;
            this.btnSearch.Location = new System.Drawing.Point(249, 38);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.RenderStyle = Norlanex.Suit.Controls.ControlRenderStyle.StandardBlue;
            this.btnSearch.Size = new System.Drawing.Size(54, 26);
            this.btnSearch.TabIndex = 1;
            this.btnSearch.Text = "搜索";
            this.btnSearch.UnEnabledForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(194)))), ((int)(((byte)(194)))));
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // txtHallNumber
            // 
            this.txtHallNumber.DisabledImage = null;
            this.txtHallNumber.HoverImage = null;
            this.txtHallNumber.Image = null;
            this.txtHallNumber.Location = new System.Drawing.Point(17, 34);
            this.txtHallNumber.MouseDownImage = null;
            this.txtHallNumber.Name = "txtHallNumber";
            this.txtHallNumber.PlaceHolder = "请输入团队账号";
            this.txtHallNumber.Size = new System.Drawing.Size(218, 33);
            this.txtHallNumber.TabIndex = 2;
            // 
            // lbName
            // 
            this.lbName.AutoSize = true;
            this.lbName.FixedSize = false;
            this.lbName.IsPaintingByControl = true;
            this.lbName.LineDistance = 5;
            this.lbName.Location = new System.Drawing.Point(30, 19);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(0, 12);
            this.lbName.TabIndex = 1;
            // 
            // FormHallSearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(339, 220);
            this.Controls.Add(this.panelConent);
            this.IsFixedBackHeight = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHallSearch";
            this.StateBarHeight = 0;
            this.StateBarType = Norlanex.Suit.Controls.StateBarType.None;
            this.Text = "专属团队";
            this.panelConent.ResumeLayout(false);
            this.panelConent.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Container passed to the lbDes and lbName constructors; Dispose releases it when
        /// disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private PanelEx panelConent;
        private ButtonEx btnSearch;
        private LabelEx lbName;
        private TextBoxEx txtHallNumber;
        private LabelEx lbDes;
        private ButtonEx btnAdd;
    }
}
