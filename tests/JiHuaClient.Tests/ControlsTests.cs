/*
 * Checks the controls library the screens rely on by calling the protected mouse and message
 * handlers of small test subclasses instead of sending real input. Each test shows a form at a
 * fixed location through Show, pumps messages once, then checks hit rectangles, raised events,
 * window positions or painted pixels. Synthetic mouse moves come before presses because the
 * controls decide what was hit from the last pointer position. FormEx hit testing is checked by
 * sending WM_NCHITTEST straight to WndProc and counting how often it reaches WmNcHitTest.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Norlanex.Suit.Controls;
using Norlanex.Suit.Controls.DataGridViewExs;
using Norlanex.Suit.Controls.Theme;
using Xunit;

namespace JiHuaClient.Tests
{
    /// <summary>
    /// Behaviour of the controls library that the screens rely on (runs under Xvfb).
    /// </summary>
    public class ControlsTests
    {
        private sealed class MouseTabControl : TabControlEx
        {
            public void ClickAt(Point p)
            {
                // The move comes first so the control's hover tracking sees the pointer at p
                // before the press and release.
                OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            }
        }

        private sealed class MouseForm : Form
        {
            /// <summary>
            /// The press and release take separate points, so tests can release away from where
            /// they pressed.
            /// </summary>
            public void Press(Point down, Point up)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, down.X, down.Y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, up.X, up.Y, 0));
            }
        }

        private sealed class MouseCheckBox : CheckBoxEx
        {
            public void ClickAt(Point p)
            {
                // Only a move and a click are raised, with no press or release; the move is what
                // sets isMouseInCloseBox before OnClick runs.
                OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
                OnClick(EventArgs.Empty);
            }
        }

        private sealed class HitTestForm : FormEx
        {
            public int HitTests;

            /// <summary>
            /// Counts each call, so the test can prove that WM_NCHITTEST is routed here, then keeps
            /// the base result.
            /// </summary>
            protected override void WmNcHitTest(ref Message m)
            {
                HitTests++;
                base.WmNcHitTest(ref m);
            }

            public void Drag(Point from, Size by)
            {
                // The real cursor moves together with the event coordinates, so a drag that reads
                // the screen position sees the same offset; it is put back at the screen origin
                // afterwards.
                Cursor.Position = PointToScreen(from);
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
                Cursor.Position = Cursor.Position + by;
                OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, from.X + by.Width, from.Y + by.Height, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, from.X + by.Width, from.Y + by.Height, 0));
                Cursor.Position = Point.Empty;
            }

            public int Send(Point client)
            {
                Point s = PointToScreen(client);
                // lParam packs screen coordinates with Y in the high 16 bits and X masked into the
                // low 16, so a negative X cannot spill into Y; (100, 50) gives 50 << 16 | 100 =
                // 3276900. The hit-test code comes back in m.Result.
                Message m = Message.Create(Handle, NativeMethods.WM_NCHITTEST, IntPtr.Zero, new IntPtr((s.Y << 16) | (s.X & 0xFFFF)));
                WndProc(ref m);
                return m.Result.ToInt32();
            }
        }

        private static T Show<T>(T form) where T : Form
        {
            // A fixed manual position makes PointToScreen and the drag arithmetic predictable, and
            // DoEvents lets the messages from showing the form run before the test goes on.
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(20, 20);
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void TabControlExCloseBoxRaisesTabPageClosingAndHonoursCancel()
        {
            using (var form = new Form { ClientSize = new Size(400, 300) })
            {
                var tabs = new MouseTabControl { Dock = DockStyle.Fill };
                var closable = new TabPageEx { Name = "hall1", Text = "计划厅一" };
                var fixedPage = new TabPageEx { Name = "hall2", Text = "计划厅二" };
                tabs.TabPages.Add(closable);
                tabs.TabPages.Add(fixedPage);
                tabs.VisibleCloseBoxTabPages.Add(new VisibleCloseBoxTabPage(closable.Name));
                form.Controls.Add(tabs);
                Show(form);

                var closing = new List<TabPage>();
                bool cancel = true;
                tabs.TabPageClosing += (s, e) => { closing.Add(e.ClosingTabPage); e.Cancel = cancel; };

                // Only pages listed in VisibleCloseBoxTabPages get a close box, so the second
                // page's rectangle is empty.
                Assert.True(tabs.GetCloseBoxRect(1).IsEmpty);
                Rectangle box = tabs.GetCloseBoxRect(0);
                Assert.False(box.IsEmpty);
                Point centre = new Point(box.X + box.Width / 2, box.Y + box.Height / 2);

                // With Cancel set, TabPageClosing is raised but both pages stay; with cancel off,
                // the second click removes the page and its VisibleCloseBoxTabPages entry.
                tabs.ClickAt(centre);
                Assert.Equal(new[] { (TabPage)closable }, closing);
                Assert.Equal(2, tabs.TabPages.Count);

                cancel = false;
                tabs.ClickAt(centre);
                Assert.Equal(2, closing.Count);
                Assert.Single(tabs.TabPages.Cast<TabPage>(), fixedPage);
                Assert.Empty(tabs.VisibleCloseBoxTabPages);
            }
        }

        [Fact]
        public void ImageBoxItemControllerLaysOutItemsAndClicksTheOneUnderThePointer()
        {
            using (var form = Show(new MouseForm { ClientSize = new Size(500, 120) }))
            {
                var controller = new ImageBoxItemController(form);
                controller.Padding = new Padding(20, 30, 20, 0);
                controller.ItemSpace = 5;
                var clicked = new List<object>();
                var items = new List<ImageBoxItem>();
                for (int i = 0; i < 3; i++)
                {
                    ImageBoxItem item = controller.GetLeftBoxItem();
                    item.Size = new Size(75, 65);
                    item.Text = "模块" + i;
                    item.Click += (s, e) => clicked.Add(s);
                    controller.AddLeftBoxItem(item, -1);
                    items.Add(item);
                }

                // Items run left to right from the padding: three widths of 75 plus two gaps of 5
                // give 235, at (20, 30) with the item height 65.
                Assert.Equal(new Rectangle(20, 30, 3 * 75 + 2 * 5, 65), controller.LeftCollectionRect);
                Assert.Equal(items, controller.LeftImageBoxItemCollection);

                // Second item starts at 20 + 75 + 5 = 100.
                form.Press(new Point(110, 40), new Point(170, 90));
                Assert.Equal(new object[] { items[1] }, clicked);

                // The gap between items and a press that ends on another item click nothing.
                form.Press(new Point(97, 40), new Point(97, 40));
                form.Press(new Point(30, 40), new Point(110, 40));
                Assert.Single(clicked);
            }
        }

        [Fact]
        public void DataGridViewExPaintsTheBackgroundBeforeCellContentPaintAndSkipsHandledContent()
        {
            using (var form = new Form { ClientSize = new Size(300, 200) })
            {
                var grid = new DataGridViewEx
                {
                    Dock = DockStyle.Fill,
                    RowHeadersVisible = false,
                    ColumnHeadersVisible = false,
                    AllowUserToAddRows = false,
                };
                grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "col", Width = 200 });
                grid.Rows.Add("WWWWWWWW");
                grid.Rows.Add("WWWWWWWW");
                grid.RowTemplate.Height = 30;
                // Showing the form can select a cell again, which is why selection is cleared once
                // more after Show; selected cells would paint in the selection colours.
                grid.ClearSelection();
                grid.DefaultCellStyle.ForeColor = Color.Black;
                grid.NormalCellBackBrushMap = new LinearGradientBrushMap("", 2, null);
                // A single stop at #00FF00, the same colour as Color.Lime, which the pixel checks
                // expect as the cell background.
                grid.NormalCellBackBrushMap.ColorMaps.Add(ColorMap.GetInstance("绿", "#00FF00", 1f, 0f));
                var painted = new List<int>();
                grid.CellContentPaint += (s, e) =>
                {
                    painted.Add(e.RowIndex);
                    // Row 0's handler draws a 4x4 red square at offset 2 and sets Handled, so that
                    // row gets no text; row 1 is left unhandled and is drawn normally.
                    if (e.RowIndex == 0)
                    {
                        e.Graphics.FillRectangle(Brushes.Red, e.CellBounds.X + 2, e.CellBounds.Y + 2, 4, 4);
                        e.Handled = true;
                    }
                };
                form.Controls.Add(grid);
                Show(form);
                grid.ClearSelection();

                using (var bitmap = new Bitmap(grid.Width, grid.Height))
                {
                    grid.DrawToBitmap(bitmap, new Rectangle(Point.Empty, grid.Size));
                    Rectangle cell0 = grid.GetCellDisplayRectangle(0, 0, false);
                    Rectangle cell1 = grid.GetCellDisplayRectangle(0, 1, false);

                    Assert.Contains(0, painted);
                    Assert.Contains(1, painted);
                    // Red over the green background shows the background was painted before
                    // CellContentPaint ran.
                    Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(cell0.X + 3, cell0.Y + 3).ToArgb());
                    Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(cell0.X + 20, cell0.Y + cell0.Height / 2).ToArgb());
                    // Inset by 8 and 4 so the red square and the cell edges stay outside the
                    // count; no dark pixels means the handled row got no text.
                    Assert.Equal(0, DarkPixels(bitmap, Rectangle.Inflate(cell0, -8, -4)));
                    Assert.True(DarkPixels(bitmap, cell1) > 0);
                    // Ten pixels from the right edge of row 1 lies past the eight characters, so
                    // the background shows there.
                    Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(cell1.Right - 10, cell1.Y + cell1.Height / 2).ToArgb());
                }
            }
        }

        /// <summary>
        /// Counts pixels whose three channels are all below 100. Right and Bottom are exclusive,
        /// and rect must lie inside the bitmap or GetPixel throws.
        /// </summary>
        private static int DarkPixels(Bitmap bitmap, Rectangle rect)
        {
            int count = 0;
            for (int x = rect.Left; x < rect.Right; x++)
            {
                for (int y = rect.Top; y < rect.Bottom; y++)
                {
                    Color c = bitmap.GetPixel(x, y);
                    if (c.R < 100 && c.G < 100 && c.B < 100)
                        count++;
                }
            }
            return count;
        }

        [Fact]
        public void TextBoxExShowsItsPlaceHolderOnlyWhileEmpty()
        {
            using (var form = new Form { ClientSize = new Size(300, 100) })
            {
                var other = new Button { Location = new Point(10, 60) };
                var box = new TextBoxEx { Location = new Point(10, 10), Size = new Size(200, 26), PlaceHolder = "请输入团队账号" };
                form.Controls.Add(other);
                form.Controls.Add(box);
                Show(form);
                // The first child is the inner input, which is hidden while the text is empty and
                // shown once it has text.
                Control input = box.Controls[0];
                var changes = new List<string>();
                box.TextChanged += (s, e) => changes.Add(box.Text);

                Assert.False(input.Visible);
                box.Text = "12";
                Assert.True(input.Visible);
                box.Text = "";
                Assert.False(input.Visible);
                // TextChanged on the outer box fires once for each value set, with the new text
                // already in place.
                Assert.Equal(new[] { "12", "" }, changes);
            }
        }

        [Fact]
        public void CheckBoxExCloseBoxRaisesCloseOnlyForClicksOnTheBox()
        {
            using (var form = new Form { ClientSize = new Size(300, 100) })
            {
                var check = new MouseCheckBox { Text = "方案一", Location = new Point(10, 10), AutoSize = true, IsCloseBoxVisible = true };
                form.Controls.Add(check);
                Show(form);
                int closes = 0;
                var inBoxOnChange = new List<bool>();
                check.Close += (s, e) => closes++;
                // isMouseInCloseBox is read inside CheckedChanged, which still fires for the
                // close-box click, so a handler can tell that click from a real toggle.
                check.CheckedChanged += (s, e) => inBoxOnChange.Add(check.isMouseInCloseBox);

                Rectangle box = check.CloseBoxRect;
                Assert.False(box.IsEmpty);
                check.ClickAt(new Point(box.X + box.Width / 2, box.Y + box.Height / 2));
                Assert.Equal(1, closes);
                Assert.True(check.isMouseInCloseBox);

                // x = 2 lies on the left side of the control, away from the close box, so this is
                // a real toggle and raises no Close.
                check.ClickAt(new Point(2, check.Height / 2));
                Assert.Equal(1, closes);
                Assert.False(check.isMouseInCloseBox);
                // The handler can tell the close-box click from the real toggle.
                Assert.Equal(new[] { true, false }, inBoxOnChange);
            }
        }

        [Fact]
        public void FormExRoutesNcHitTestToWmNcHitTestAndIsDraggedByItsCaption()
        {
            using (var form = Show(new HitTestForm { ClientSize = new Size(400, 300), Text = "测试" }))
            {
                Rectangle close = form.ControlBoxManager.CloseBoxRect;
                // Each Send below passes through WmNcHitTest once, which is why five sends add
                // exactly 5.
                int before = form.HitTests;
                Assert.Equal(NativeMethods.HTCAPTION, form.Send(new Point(150, 10)));
                Assert.Equal(NativeMethods.HTCLIENT, form.Send(new Point(close.X + 5, close.Y + 5)));
                Assert.Equal(NativeMethods.HTCLIENT, form.Send(new Point(150, 150)));
                // The left edge answers HTLEFT only while CanResize is true; with resizing off,
                // the same point answers HTCLIENT.
                Assert.Equal(NativeMethods.HTLEFT, form.Send(new Point(1, 150)));
                form.CanResize = false;
                Assert.Equal(NativeMethods.HTCLIENT, form.Send(new Point(1, 150)));
                Assert.Equal(before + 5, form.HitTests);

                // A press where WmNcHitTest answers HTCAPTION moves the window with the pointer.
                Point start = form.Location;
                form.Drag(new Point(150, 10), new Size(30, 20));
                Assert.Equal(new Point(start.X + 30, start.Y + 20), form.Location);
                // A drag that starts in the client area leaves the form where the first drag put
                // it.
                form.Drag(new Point(150, 150), new Size(30, 20));
                Assert.Equal(new Point(start.X + 30, start.Y + 20), form.Location);
            }
        }
    }
}
