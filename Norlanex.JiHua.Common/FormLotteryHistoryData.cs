/*
 * Shows the current lottery's draw history in a read-only grid. The constructor styles the grid.
 * InitColumns then picks the column layout from JiHuaApp.Cache.LotteryCode and ProductCode, and
 * SetGridWidth fits the grid, the border line and the form to the columns left visible. Each
 * UpdateHistoryData call runs on Load or from outside, possibly from another thread. It rebuilds
 * the bound rows from JiHuaApp.Cache.HistoryStages under JiHuaApp.historylock. The paint handler
 * and the index-based colouring both assume the designer column order set up in
 * InitializeComponent.
 */
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Controls;
using Norlanex.Suit.Controls.DataGridViewExs;
using Norlanex.Suit.Controls.Theme;
using Norlanex.Suit.Core.Plans;
using Norlanex.Suit.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norlanex.JiHua.Common
{
    public class FormLotteryHistoryData : FormEx
    {
        #region UI部分
        /// <summary>
        /// Holds the label created with this container, so Dispose releases it along with the
        /// container.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Norlanex.Suit.Controls.Border borderService;
        private Norlanex.Suit.Controls.LabelEx lbServiceTitle;
        private DataGridViewEx dtGrid;
        private DataGridViewTextBoxColumn colFullStageNumber;
        private DataGridViewTextBoxColumn colStageOpenFullValue;
        private DataGridViewTextBoxColumn colOpenTime;
        private DataGridViewTextBoxColumn colQianErXingTai;
        private DataGridViewTextBoxColumn colQianSanXingTai;
        private DataGridViewTextBoxColumn colHouErXingTai;
        private DataGridViewTextBoxColumn colHouSanXingTai;



        /// <summary>
        /// Disposes the container only when called with disposing true, then always defers to the
        /// base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.borderService = new Norlanex.Suit.Controls.Border();
            this.lbServiceTitle = new Norlanex.Suit.Controls.LabelEx(this.components);
            this.dtGrid = new Norlanex.Suit.Controls.DataGridViewExs.DataGridViewEx();
            this.colFullStageNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStageOpenFullValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOpenTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQianErXingTai = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQianSanXingTai = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colHouErXingTai = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colHouSanXingTai = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // borderService
            // 
            this.borderService.Dock = System.Windows.Forms.DockStyle.None;
            this.borderService.InnerColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.borderService.Location = new System.Drawing.Point(19, 56);
            this.borderService.Name = "borderService";
            this.borderService.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.borderService.OuterColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.borderService.Size = new System.Drawing.Size(715, 2);
            this.borderService.TabIndex = 47;
            // 
            // lbServiceTitle
            // 
            this.lbServiceTitle.AutoSize = true;
            this.lbServiceTitle.FixedSize = false;
            this.lbServiceTitle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbServiceTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.lbServiceTitle.IsPaintingByControl = true;
            this.lbServiceTitle.LineDistance = 5;
            this.lbServiceTitle.Location = new System.Drawing.Point(22, 37);
            this.lbServiceTitle.Name = "lbServiceTitle";
            this.lbServiceTitle.Size = new System.Drawing.Size(113, 12);
            this.lbServiceTitle.TabIndex = 46;
            this.lbServiceTitle.Text = "${0}2660最新开奖";
            // 
            // dtGrid
            // 
            this.dtGrid.AllowUserToAddRows = false;
            this.dtGrid.AllowUserToDeleteRows = false;
            this.dtGrid.AllowUserToResizeColumns = false;
            this.dtGrid.AllowUserToResizeRows = false;
            this.dtGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.dtGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.dtGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dtGrid.CellBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(220)))));
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dtGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dtGrid.ColumnHeadersHeight = 40;
            this.dtGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colFullStageNumber,
            this.colStageOpenFullValue,
            this.colOpenTime,
            this.colQianErXingTai,
            this.colQianSanXingTai,
            this.colHouErXingTai,
            this.colHouSanXingTai});
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtGrid.DefaultCellStyle = dataGridViewCellStyle4;
            this.dtGrid.EnableHeadersVisualStyles = false;
            this.dtGrid.IsRowIndexVisible = false;
            this.dtGrid.Location = new System.Drawing.Point(19, 58);
            this.dtGrid.Name = "dtGrid";
            this.dtGrid.ReadOnly = true;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dtGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dtGrid.RowHeadersVisible = false;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dtGrid.RowsDefaultCellStyle = dataGridViewCellStyle6;
            this.dtGrid.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dtGrid.RowTemplate.Height = 26;
            this.dtGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtGrid.Size = new System.Drawing.Size(715, 521);
            this.dtGrid.TabIndex = 49;
            this.dtGrid.TitleBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(210)))));
            // 
            // colFullStageNumber
            // 
            this.colFullStageNumber.DataPropertyName = "FullStageNumber";
            this.colFullStageNumber.HeaderText = "${0}27期次";
            this.colFullStageNumber.Name = "colFullStageNumber";
            this.colFullStageNumber.ReadOnly = true;
            this.colFullStageNumber.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colStageOpenFullValue
            // 
            this.colStageOpenFullValue.DataPropertyName = "StageOpenFullValue";
            this.colStageOpenFullValue.FillWeight = 279.1045F;
            this.colStageOpenFullValue.HeaderText = "${0}2827开奖号码";
            this.colStageOpenFullValue.Name = "colStageOpenFullValue";
            this.colStageOpenFullValue.ReadOnly = true;
            this.colStageOpenFullValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colStageOpenFullValue.Width = 150;
            // 
            // colOpenTime
            // 
            this.colOpenTime.DataPropertyName = "OpenTime";
            this.colOpenTime.FillWeight = 82.08955F;
            this.colOpenTime.HeaderText = "${0}5024开奖时间";
            this.colOpenTime.Name = "colOpenTime";
            this.colOpenTime.ReadOnly = true;
            this.colOpenTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colOpenTime.Width = 120;
            // 
            // colQianErXingTai
            // 
            this.colQianErXingTai.DataPropertyName = "QianErXingTai";
            this.colQianErXingTai.HeaderText = "${0}2833前二形态";
            this.colQianErXingTai.Name = "colQianErXingTai";
            this.colQianErXingTai.ReadOnly = true;
            this.colQianErXingTai.Width = 80;
            // 
            // colQianSanXingTai
            // 
            this.colQianSanXingTai.DataPropertyName = "QianSanXingTai";
            this.colQianSanXingTai.HeaderText = "${0}5408前三形态";
            this.colQianSanXingTai.Name = "colQianSanXingTai";
            this.colQianSanXingTai.ReadOnly = true;
            this.colQianSanXingTai.Width = 80;
            // 
            // colHouErXingTai
            // 
            this.colHouErXingTai.DataPropertyName = "HouErXingTai";
            this.colHouErXingTai.FillWeight = 82.08955F;
            this.colHouErXingTai.HeaderText = "${0}3697后二形态";
            this.colHouErXingTai.Name = "colHouErXingTai";
            this.colHouErXingTai.ReadOnly = true;
            this.colHouErXingTai.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colHouErXingTai.Width = 80;
            // 
            // colHouSanXingTai
            // 
            this.colHouSanXingTai.DataPropertyName = "HouSanXingTai";
            this.colHouSanXingTai.FillWeight = 82.08955F;
            this.colHouSanXingTai.HeaderText = "${0}3695后三形态";
            this.colHouSanXingTai.Name = "colHouSanXingTai";
            this.colHouSanXingTai.ReadOnly = true;
            this.colHouSanXingTai.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colHouSanXingTai.Width = 80;
            // 
            // FormLotteryHistoryData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(749, 600);
            this.Controls.Add(this.dtGrid);
            this.Controls.Add(this.borderService);
            this.Controls.Add(this.lbServiceTitle);
            this.Name = "FormLotteryHistoryData";
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion

        /// <summary>
        /// Bound to the grid, whose columns match RowLotteryHistoryData properties through
        /// DataPropertyName, so renaming a row property leaves its column blank.
        /// </summary>
        private BindingList<RowLotteryHistoryData> data;
        public FormLotteryHistoryData()
        {
            // The list is created once and reused, and each refresh clears and refills it.
            this.data = new System.ComponentModel.BindingList<RowLotteryHistoryData>();
            InitializeComponent();
            this.Icon = Norlanex.Suit.Utilities.MessageBoxHelper.Provider.Icon;
            // The first fill happens when the form loads, not here, so HistoryStages is read at
            // load time.
            this.Load += FormLotteryHistoryData_Load;
            // Two colour stops form a mirrored gradient, darker to lighter and back, for normal
            // rows.
            dtGrid.NormalCellBackBrushMap = new LinearGradientBrushMap("", 2, null);//设置背景画刷为线性填充
            dtGrid.NormalCellBackBrushMap.ColorMaps.Add(ColorMap.GetInstance(Color.FromArgb(98, 158, 240), Color.FromArgb(189, 209, 241), 1, 0));
            dtGrid.NormalCellBackBrushMap.ColorMaps.Add(ColorMap.GetInstance(Color.FromArgb(189, 209, 241), Color.FromArgb(98, 158, 240), 1, 1));

            // Selected rows get their own pair of colours, also mirrored.
            dtGrid.SelectedCellBackBrushMap = new LinearGradientBrushMap("", 2, null);//设置背景画刷为线性填充
            dtGrid.SelectedCellBackBrushMap.ColorMaps.Add(ColorMap.GetInstance(Color.FromArgb(193, 210, 238), Color.FromArgb(112, 136, 184), 1, 0));
            dtGrid.SelectedCellBackBrushMap.ColorMaps.Add(ColorMap.GetInstance(Color.FromArgb(112, 136, 184), Color.FromArgb(193, 210, 238), 1, 1));

            // All content painting in the grid passes through this handler.
            dtGrid.CellContentPaint += dtGrid_CellContentPaint;

             // The title is built once from LotteryName here and is not refreshed by later data
             // updates.
             this.lbServiceTitle.Text = JiHuaApp.Cache.LotteryName + "${0}2848开奖统计";
             this.Text = "${0}29 开奖统计";

            // Must run after InitializeComponent, because it resizes and hides the
            // designer-created columns.
            InitColumns();
        }

        private void InitColumns()
        {
            // Ten-position games swap the four shape columns for the sum and five comparison
            // columns.
            if (JiHuaApp.Cache.LotteryCode == LotteryInfo.ShortNameCode.BJPK10 || JiHuaApp.Cache.LotteryCode == LotteryInfo.ShortNameCode.Lunar)
            {
                // Replaces the designer widths before SetGridWidth sums the visible columns.
                this.colFullStageNumber.Width = 70;
                this.colStageOpenFullValue.Width = 200;
                this.colQianErXingTai.Visible = false;
                this.colQianSanXingTai.Visible = false;
                this.colHouErXingTai.Visible = false;
                this.colHouSanXingTai.Visible = false;

                // The added columns set no ReadOnly of their own; editing is still blocked because
                // the whole grid is read-only.
                var colGuanYaSum = new DataGridViewTextBoxColumn();
                colGuanYaSum.Width = 100;
                colGuanYaSum.HeaderText = "${0}3693冠亚和值";
                colGuanYaSum.DataPropertyName = "GuanYaSum";
                // Added after the designer columns, so these columns take indexes 7 and up.
                this.dtGrid.Columns.Add(colGuanYaSum);

                var colLongHu1 = new DataGridViewTextBoxColumn();
                colLongHu1.Width = 90;
                colLongHu1.HeaderText = "${0}4{DType}5长龙虎";
                colLongHu1.DataPropertyName = "LongHu1";
                this.dtGrid.Columns.Add(colLongHu1);

                var colLongHu2 = new DataGridViewTextBoxColumn();
                colLongHu2.Width = 90;
                colLongHu2.HeaderText = "${0}4{DType}6亚军长龙虎";
                colLongHu2.DataPropertyName = "LongHu2";
                this.dtGrid.Columns.Add(colLongHu2);

                var colLongHu3 = new DataGridViewTextBoxColumn();
                colLongHu3.Width = 90;
                colLongHu3.HeaderText = "${0}4{DType}7第三名长龙虎";
                colLongHu3.DataPropertyName = "LongHu3";
                this.dtGrid.Columns.Add(colLongHu3);

                var colLongHu4 = new DataGridViewTextBoxColumn();
                colLongHu4.Width = 90;
                colLongHu4.HeaderText = "${0}4{DType}8第四名长龙虎";
                colLongHu4.DataPropertyName = "LongHu4";
                this.dtGrid.Columns.Add(colLongHu4);

                var colLongHu5 = new DataGridViewTextBoxColumn();
                colLongHu5.Width = 90;
                colLongHu5.HeaderText = "${0}4{DType}9第五名长龙虎";
                colLongHu5.DataPropertyName = "LongHu5";
                this.dtGrid.Columns.Add(colLongHu5);

                // 设置表格宽度-------------重要
                SetGridWidth();
            }
            else
            {
                // This product keeps the four shape columns visible at their designer widths.
                if (JiHuaApp.Cache.ProductCode != "KCZQ")
                {
                    // The shape values are still computed for every row in SetDataSource; they are
                    // only hidden here, leaving three visible columns.
                    this.colQianErXingTai.Visible = false;
                    this.colQianSanXingTai.Visible = false;
                    this.colHouErXingTai.Visible = false;
                    this.colHouSanXingTai.Visible = false;
                    // 设置表格宽度-------------重要
                    SetGridWidth();
                }
            }
        }

        /// <summary>
        /// 重新设置控件,窗体的宽度
        /// </summary>
        private void SetGridWidth()
        {
            // Worked example for the ten-position layout: 70 + 200 + 120 + 100 + 5 × 90 = 940,
            // giving a grid 960 wide and a form 1010 wide. The three-column layout gives 100 (the
            // default column width) + 150 + 120 = 370, so the grid is 390 wide and the form 440.
            int outerWidth = 0;
            foreach (DataGridViewColumn col in dtGrid.Columns)
            {
                if (col.Visible)
                {
                    outerWidth += col.Width;
                }
            }
            // Adds 20 pixels for the grid edge and scrollbar, and 70 for the form chrome and side
            // margins. Only visible columns count, so this must run after visibility is set.
            this.dtGrid.Width = outerWidth + 20;
            // Keeps the line under the title exactly as wide as the grid.
            this.borderService.Width = dtGrid.Width;
            this.Width = outerWidth + 70;
        }

        /// <summary>
        /// With the ten-position layouts excluded, the only visible columns past index 2 are the
        /// four shape columns. In practice this recolours just those columns, and only when they
        /// are shown.
        /// </summary>
        private void dtGrid_CellContentPaint(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Ten-position games keep default painting for their added sum and comparison columns.
            if (JiHuaApp.Cache.LotteryCode == LotteryInfo.ShortNameCode.BJPK10 || JiHuaApp.Cache.LotteryCode == LotteryInfo.ShortNameCode.Lunar)
            {
                return; // 不处理时时彩
            }
            // Columns after draw time (index 3 and up) are drawn in OrangeRed, and the default
            // painting is suppressed. This depends on the designer column order, so reordering the
            // columns changes which cells get recoloured.
            if (e.ColumnIndex > 2 && e.RowIndex > -1)
            {
                // A null value is drawn as empty text, so rows without a shape label show a blank
                // cell rather than failing.
                TextRenderer.DrawText(e.Graphics, (e.Value ?? "").ToString(), e.CellStyle.Font, e.CellBounds, Color.OrangeRed, TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs once, when the form is first shown.
        /// </summary>
        private void FormLotteryHistoryData_Load(object sender, EventArgs e)
        {
            UpdateHistoryData();//更新历史数据
        }

        /// <summary>
        /// 更新历史数据
        /// </summary>
        public void UpdateHistoryData()
        {
            // Control.Invoke rethrows on the calling thread, so a failure in SetDataSource lands
            // in this catch from either path. The grid was already unbound by then, so after an
            // error it stays empty until the next successful refresh.
            try
            {
                // With no history loaded yet, the grid is left as it is.
                if (JiHuaApp.Cache.HistoryStages != null) //设置开奖号码
                {
                    // Refreshes can arrive from non-UI threads, so the rebuild is marshalled onto
                    // the UI thread before the grid is touched.
                    if (this.InvokeRequired)
                        this.Invoke(new GJAction(SetDataSource));
                    else
                    {
                        SetDataSource();
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is only logged, and nothing is shown to the user.
                CommonHelper.WriteClientTxtErrLog("更新历史数据-出错", ex);
            }
        }

        #region 设置数据源

        /// <summary>
        /// Must run on the UI thread because it sets DataSource; UpdateHistoryData makes sure of
        /// that.
        /// </summary>
        private void SetDataSource()
        {
            // Holds the shared history lock while HistoryStages is enumerated. Code that changes
            // the collection must take the same lock, or the loop can fail mid-way.
            lock (JiHuaApp.historylock)
            {
                // Unbinds the grid first so that clearing and refilling the list does not repaint
                // it row by row. Rows are added before their fields are filled, and the grid sees
                // the final values when data is rebound below.
                dtGrid.DataSource = null;
                this.data.Clear();
                foreach (var item in JiHuaApp.Cache.HistoryStages)
                {
                    // Fields that no branch sets stay null and show as empty cells.
                    var row = new RowLotteryHistoryData();
                    row.FullStageNumber = item.FullStageNumber;
                    row.StageOpenFullValue = item.StageOpenFullValue;
                    // Uses a fixed 24-hour layout, so the shown time does not follow the machine's
                    // culture settings.
                    row.OpenTime = item.OpenTime.ToString("yyyy-MM-dd HH:mm:ss");
                    this.data.Add(row);

                    switch (JiHuaApp.Cache.LotteryCode)
                    {
                        case LotteryInfo.ShortNameCode.BJPK10:
                        case LotteryInfo.ShortNameCode.Lunar:
                            {
                                // Sum of the first two numbers, with two labels chosen by fixed
                                // thresholds. For example, 7 and 5 give 12, which is above 11, so
                                // it gets the "big" label; it is even, so it also gets the "even"
                                // label. 6 and 5 give 11, which gets the "small" and "odd" labels.
                                int guanyasum = item.StageOpenValueList[0] + item.StageOpenValueList[1];
                                // The label thresholds are fixed: 11 and below count as small, and
                                // the parity check uses the plain sum.
                                row.GuanYaSum = guanyasum.ToString() + " " + (guanyasum > 11 ? "${0}38大" : "${0}39小") + " " + (guanyasum % 2 == 0 ? "${0}40双" : "${0}37单");
                                // Pairs position k with position 9-k (0 with 9, 1 with 8, up to 4
                                // with 5). This needs at least ten numbers in StageOpenValueList,
                                // or it throws.
                                row.LongHu1 = BasePlanComputer.GetLongHuValue(item.StageOpenValueList[0], item.StageOpenValueList[9], true);
                                row.LongHu2 = BasePlanComputer.GetLongHuValue(item.StageOpenValueList[1], item.StageOpenValueList[8], true);
                                row.LongHu3 = BasePlanComputer.GetLongHuValue(item.StageOpenValueList[2], item.StageOpenValueList[7], true);
                                row.LongHu4 = BasePlanComputer.GetLongHuValue(item.StageOpenValueList[3], item.StageOpenValueList[6], true);
                                row.LongHu5 = BasePlanComputer.GetLongHuValue(item.StageOpenValueList[4], item.StageOpenValueList[5], true);
                            }
                            break;
                        // Any lottery code other than the two ten-position codes is handled here,
                        // including games whose shape columns are hidden.
                        default:
                            {
                                // The last-two and last-three checks index from the end, so this
                                // branch needs at least three numbers. Fewer numbers throw, which
                                // ends the whole refresh.
                                int count = item.StageOpenValueList.Count;
                                //前二形态
                                if (item.StageOpenValueList[0] == item.StageOpenValueList[1])
                                    row.QianErXingTai = "${0}41对子";
                                // Compares the last two numbers. For 1,2,3,4,4 that is 4 and 4, so
                                // the label is set; with count 5 these indexes are 4 and 3.
                                if (item.StageOpenValueList[count - 1] == item.StageOpenValueList[count - 2])
                                    row.HouErXingTai = "${0}41对子";

                                //前三形态
                                if ((item.StageOpenValueList[0] == item.StageOpenValueList[1] && item.StageOpenValueList[0] != item.StageOpenValueList[2])
                           || (item.StageOpenValueList[0] != item.StageOpenValueList[1] && item.StageOpenValueList[0] == item.StageOpenValueList[2])
                           || (item.StageOpenValueList[1] != item.StageOpenValueList[0] && item.StageOpenValueList[1] == item.StageOpenValueList[2]))
                                    row.QianSanXingTai = "${0}41对子";
                                // Same exactly-two rule for the last three numbers.
                                if ((item.StageOpenValueList[count - 1] == item.StageOpenValueList[count - 2] && item.StageOpenValueList[count - 1] != item.StageOpenValueList[count - 3])
                                || (item.StageOpenValueList[count - 1] != item.StageOpenValueList[count - 2] && item.StageOpenValueList[count - 1] == item.StageOpenValueList[count - 3])
                                || (item.StageOpenValueList[count - 2] != item.StageOpenValueList[count - 1] && item.StageOpenValueList[count - 2] == item.StageOpenValueList[count - 3]))
                                    row.HouSanXingTai = "${0}41对子";
                            }
                            break;
                    }
                }
                // Rebinding after the loop makes the grid read the finished rows in one pass; the
                // lock is still held during binding.
                dtGrid.DataSource = data; // 绑定数据源
            }
        }
        #endregion
    }
}
