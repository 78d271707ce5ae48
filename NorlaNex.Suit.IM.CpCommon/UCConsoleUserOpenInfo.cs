/*
 * Shows a header strip with the user's account caption and name, then the latest draw's lottery
 * name, stage number and open time, followed by a row of painted result balls. The Load handler
 * sets the labels, lays them out and creates the ball controller. InitLastStage then builds or
 * refreshes the balls under a lock shared by all instances, and queues the label text and ball
 * placement to the UI thread. OnPaint draws the balls to the right of the lottery label once a
 * last stage is cached.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norlanex.JiHua.Common;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Controls;
using Norlanex.Suit.Controls.PaintItems;
using Norlanex.Suit.Utilities;
using NorlaNex.Suit.IM.Core.Controls;
using NorlaNex.Suit.IM.Core.Enmu;

namespace NorlaNex.Suit.IM.CpCommon
{
    /// <summary>
    /// 用于呈现最近一次开奖结果的
    /// </summary>
    public class UCConsoleUserOpenInfo : UserControlEx
    {
        /// <summary>
        /// Holds the balls in the order they were added, so index i is always the ball for
        /// StageOpenValueList[i] on later calls.
        /// </summary>
        private PaintItemColloctionController titleLeftController;
        private PlanComputeStage lastStage;
        /// <summary>
        /// Static, so all instances share one lock.
        /// </summary>
        private static readonly Object pageLock = new Object();
        private System.ComponentModel.IContainer components;
        private Label lbMyR;
        private NorlaNex.Suit.IM.Core.Controls.ShowType showType;
        private Label lbUserName;
        private Label lbLotteryName;

        public UCConsoleUserOpenInfo()
        {
            // Runs first so that showType exists before SetNoDlUser is called on it.
            InitializeComponent();

            showType.SetNoDlUser();
            Load += UCConsoleUserOpenInfo_Load;
        }

        void UCConsoleUserOpenInfo_Load(object sender, EventArgs e)
        {
            // User types "3" and "4" are shown as agents.
            lbMyR.Text = (JiHuaApp.Cache.UserType == "3" || JiHuaApp.Cache.UserType == "4") ? "代理商：" : "我的账户:";
            // lbUserName is AutoSize, so its Right reflects the user name only after this
            // assignment, and the layout below depends on that.
            lbUserName.Text = JiHuaApp.Cache.UserName;
            // Each label is placed from the previous one's Right, so this order must hold.
            lbMyR.Left = lbUserName.Right + 10;
            lbLotteryName.Left = lbMyR.Right + 20;
            // Created here, so InitLastStage must not run before Load or the controller is null.
            titleLeftController = new PaintItemColloctionController(this, new Point(0, 2), Width, new Padding(0), false);
            titleLeftController.ItemSpace = 5;
        }

        /// <summary>
        /// Stores the stage, then writes entries 0 to count-1 of its open values into the balls.
        /// For example, with lottery code "521" the first call creates ten balls from entries 0–9,
        /// and each later call rewrites those ten texts in place.
        /// </summary>
        public void InitLastStage(PlanComputeStage stage)
        {
            lastStage = stage;
            lock (pageLock)
            {
                // Used only when the balls are created; reused balls keep the size they were given
                // then.
                Size size = new Size(23, 20);
                // Only the first call builds the balls. Later calls reuse them by index, so the
                // collection must already hold at least count balls.
                bool needNewBall = titleLeftController.PaintItemCollection.Count == 0;
                // The lottery code "521" gives 10 balls, a product code containing "WELFARE" gives
                // 8, and anything else gives 5. StageOpenValueList must have at least count
                // entries.
                int count = JiHuaApp.Cache.LotteryCode == "521" ? 10 : (JiHuaApp.Cache.ProductCode.Contains("WELFARE") ? 8 : 5);
                for(int i = 0; i < count; i++)
                {
                    addOpenBall(stage, needNewBall, i, size);
                }
                // The label reads like "name 第：number期 开奖时间：03-15 20:30", using month-day and
                // hour:minute. Its new width then sets where the balls start.
                GJAction refresh = () =>
                    {
                        lbLotteryName.Text = string.Format("{0} 第：{1}期 开奖时间：{2}",
                                                           JiHuaApp.Cache.LotteryName,
                                                           JiHuaApp.Cache.LastStage.FullStageNumber,
                                                           JiHuaApp.Cache.LastStage.OpenTime.ToString("MM-dd HH:mm"));
                        // The balls follow the label as it reads now.
                        titleLeftController.Location = new Point(lbLotteryName.Right, 10);
                        titleLeftController.SetItemCollectionLoaction(true);
                        // Only reused balls get an explicit repaint here, because their text
                        // changed in place.
                        if (!needNewBall)
                        {
                            Invalidate();
                        }
                    };
                // Queued to the UI thread, so the control handle must exist. The label text comes
                // from JiHuaApp.Cache.LastStage, not from the stage argument.
                BeginInvoke(refresh);
            }
        }

        /// <summary>
        /// Either creates a new ball or fetches the one already at this index, then sets its text
        /// from the stage's value at that index. Only new balls get styling and the background
        /// handler, and they are appended in index order.
        /// </summary>
        private void addOpenBall(PlanComputeStage stage, bool needNewBall, int index, Size size)
        {
            PaintBallItem ball = needNewBall ? (new PaintBallItem(this, stage.StageOpenValueList[index].ToString(), new Padding(0)))
                : (titleLeftController.PaintItemCollection[index] as PaintBallItem);
            ball.Text = stage.StageOpenValueList[index].ToString();
            if (needNewBall)
            {
                ball.Level = 1;
                ball.IsNeedMeasureSize = false;
                ball.Size = size;
                ball.Selected = true;
                ball.IsCanSelect = false;
                ball.TextColor = Color.White;
                ball.TextFont = new Font(new FontFamily("Tahoma"), 12, FontStyle.Bold);
                ball.BaseColor = Color.Peru;
                ball.BorderColor = Color.Peru;
                ball.LoopWidth = 0;
                // With this handler every ball's background is painted as a solid Peru circle
                // instead of the default.
                ball.PaintBackground += new EventHandler<PaintBackgroundArgs<BallStateBrushHandler>>(ball_PaintBackground);
                titleLeftController.AddItem(ball);
            }
        }


        /// <summary>
        /// Fills a solid circle and marks the event handled so the ball's own background is not
        /// drawn. An empty rectangle falls through.
        /// </summary>
        void ball_PaintBackground(object sender, PaintBackgroundArgs<BallStateBrushHandler> e)
        {
            Rectangle rect = e.ClientRectangle;
            if (rect != Rectangle.Empty)
            {
                Graphics g = e.Graphics;
                using (new AntiAliasGraphics(g))
                {
                    g.FillEllipse(Brushes.Peru, rect);
                }
                e.Handled = true;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Base painting runs first, so the balls are drawn over the control's background.
            base.OnPaint(e);
            // No balls are drawn until a last draw is cached.
            if(JiHuaApp.Cache.LastStage != null)
                titleLeftController.Draw(new PaintEventArgs(e.Graphics, new Rectangle(lbLotteryName.Right, 5, ClientRectangle.Width, 30)));
        }

        private void showType_Load(object sender, EventArgs e)
        {

        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // The container is released only on an explicit Dispose, not during finalization; the
            // base call then disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lbMyR = new System.Windows.Forms.Label();
            this.showType = new NorlaNex.Suit.IM.Core.Controls.ShowType();
            this.lbUserName = new System.Windows.Forms.Label();
            this.lbLotteryName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbMyR
            // 
            this.lbMyR.AutoSize = true;
            this.lbMyR.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbMyR.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbMyR.Location = new System.Drawing.Point(143, 15);
            this.lbMyR.Name = "lbMyR";
            this.lbMyR.Size = new System.Drawing.Size(41, 12);
            this.lbMyR.TabIndex = 30;
            this.lbMyR.Text = "我的账户:";
            this.lbMyR.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // showType
            // 
            this.showType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.showType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.showType.IsShowAbout = true;
            this.showType.IsShowOffline = true;
            this.showType.Location = new System.Drawing.Point(20, 8);
            this.showType.Name = "showType";
            this.showType.Size = new System.Drawing.Size(33, 25);
            this.showType.State = unchecked((NorlaNex.Suit.IM.Core.Enmu.ShowType)(-1));
            this.showType.TabIndex = 31;
            this.showType.Load += new System.EventHandler(this.showType_Load);
            // 
            // lbUserName
            // 
            this.lbUserName.AutoSize = true;
            this.lbUserName.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbUserName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbUserName.Location = new System.Drawing.Point(54, 15);
            this.lbUserName.Name = "lbUserName";
            this.lbUserName.Size = new System.Drawing.Size(0, 12);
            this.lbUserName.TabIndex = 32;
            this.lbUserName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbLotteryName
            // 
            this.lbLotteryName.AutoSize = true;
            this.lbLotteryName.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbLotteryName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbLotteryName.Location = new System.Drawing.Point(229, 15);
            this.lbLotteryName.Name = "lbLotteryName";
            this.lbLotteryName.Size = new System.Drawing.Size(65, 12);
            this.lbLotteryName.TabIndex = 33;
            this.lbLotteryName.Text = "最近开奖：";
            this.lbLotteryName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UCConsoleUserOpenInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lbLotteryName);
            this.Controls.Add(this.lbUserName);
            this.Controls.Add(this.lbMyR);
            this.Controls.Add(this.showType);
            this.Name = "UCConsoleUserOpenInfo";
            this.Size = new System.Drawing.Size(1000, 50);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
