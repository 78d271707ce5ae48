using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Norlanex.Suit.Controls.Theme;

namespace Norlanex.Suit.Controls.DataGridViewExs
{
    /// <summary>
    /// 单元格内容绘制事件：背景和边框已经绘制，处理程序设置 e.Handled 后不再绘制默认内容
    /// </summary>
    public delegate void EventCellContentPaintHandler(object sender, DataGridViewCellPaintingEventArgs e);

    /// <summary>
    /// 表格：自己绘制单元格背景（Normal/SelectedCellBackBrushMap 的渐变，未设置时用单元格样式的颜色）和
    /// CellBorderColor 的格线、TitleBorderColor 的标题边框，然后触发 CellContentPaint，
    /// 未被处理时绘制默认内容；IsRowIndexVisible 时在行头显示从 1 开始的行号。
    /// 列由设计器定义（不自动生成）。
    /// </summary>
    public class DataGridViewEx : DataGridView
    {
        private Color cellBorderColor = Color.FromArgb(220, 220, 220);
        private Color titleBorderColor = Color.FromArgb(210, 210, 210);
        private bool isRowIndexVisible;

        public DataGridViewEx()
        {
            AutoGenerateColumns = false;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>单元格内容绘制时发生（背景已绘制）</summary>
        public event EventCellContentPaintHandler CellContentPaint;

        /// <summary>单元格格线颜色</summary>
        public Color CellBorderColor { get { return cellBorderColor; } set { cellBorderColor = value; Invalidate(); } }

        /// <summary>列标题和行头的边框颜色</summary>
        public Color TitleBorderColor { get { return titleBorderColor; } set { titleBorderColor = value; Invalidate(); } }

        /// <summary>是否在行头显示行号</summary>
        [DefaultValue(false)]
        public bool IsRowIndexVisible { get { return isRowIndexVisible; } set { isRowIndexVisible = value; Invalidate(); } }

        /// <summary>普通单元格的背景画刷</summary>
        [Browsable(false)]
        public LinearGradientBrushMap NormalCellBackBrushMap { get; set; }

        /// <summary>选中单元格的背景画刷</summary>
        [Browsable(false)]
        public LinearGradientBrushMap SelectedCellBackBrushMap { get; set; }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
            if (e.Handled)
                return;
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                PaintCell(e);
            else
                PaintHeader(e);
        }

        private void PaintCell(DataGridViewCellPaintingEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle bounds = e.CellBounds;
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
            LinearGradientBrushMap map = selected ? SelectedCellBackBrushMap : NormalCellBackBrushMap;
            Brush brush = map != null ? map.CreateBrush(bounds) : null;
            if (brush == null)
                brush = new SolidBrush(selected ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor);
            using (brush)
                g.FillRectangle(brush, bounds);
            using (var pen = new Pen(CellBorderColor))
            {
                g.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                g.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
            }

            // The handler sees the painted background; it draws what it wants and sets Handled.
            e.Handled = false;
            EventCellContentPaintHandler handler = CellContentPaint;
            if (handler != null)
                handler(this, e);
            if (!e.Handled)
                e.PaintContent(e.ClipBounds);
            e.Handled = true;
        }

        private void PaintHeader(DataGridViewCellPaintingEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle bounds = e.CellBounds;
            Color back = e.CellStyle.BackColor.IsEmpty ? Color.FromArgb(245, 245, 245) : e.CellStyle.BackColor;
            using (var brush = new LinearGradientBrush(new Rectangle(bounds.X, bounds.Y - 1, Math.Max(1, bounds.Width), bounds.Height + 2),
                GraphicsPathHelper.Light(back, 0.5f), back, LinearGradientMode.Vertical))
                g.FillRectangle(brush, bounds);
            using (var pen = new Pen(TitleBorderColor))
            {
                g.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                g.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
            }
            if (e.RowIndex >= 0 && e.ColumnIndex < 0)
            {
                // Row header: the 1-based row number when wanted, nothing else.
                if (IsRowIndexVisible)
                {
                    TextRenderer.DrawText(g, (e.RowIndex + 1).ToString(), e.CellStyle.Font ?? Font, bounds, e.CellStyle.ForeColor.IsEmpty ? ForeColor : e.CellStyle.ForeColor,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
                }
            }
            else
            {
                e.PaintContent(e.ClipBounds);
            }
            e.Handled = true;
        }
    }
}
