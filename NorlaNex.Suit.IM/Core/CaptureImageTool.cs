/*
 * Runs a full-screen screenshot picker. At construction it copies the whole virtual desktop into a
 * bitmap and covers every monitor with a borderless topmost form. The form paints that still image
 * darkened and redraws the dragged rectangle undimmed. On mouse-up the selection is clipped to the
 * bitmap, copied into Image and the form closes with OK. A right click or Esc closes it with
 * Cancel and leaves Image null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorlaNex.Suit.IM.Core
{
    /// <summary>
    /// 截图工具: covers the screen with a still of it; dragging a rectangle and releasing the mouse takes
    /// that part as Image (DialogResult.OK); Esc or the right button cancels.
    /// </summary>
    public class CaptureImageTool : Form
    {
        private readonly Bitmap screen;
        private Point start;
        private Rectangle selection;
        private bool dragging;

        public CaptureImageTool()
        {
            // The virtual screen spans all monitors and its origin may be negative; the form is
            // placed on the same bounds, so client coordinates equal bitmap coordinates.
            Rectangle bounds = SystemInformation.VirtualScreen;
            // Math.Max keeps both sides at least 1, because Bitmap rejects a zero width or height.
            screen = new Bitmap(Math.Max(1, bounds.Width), Math.Max(1, bounds.Height));
            using (Graphics g = Graphics.FromImage(screen))
                g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Bounds = bounds;
            ShowInTaskbar = false;
            TopMost = true;
            Cursor = Cursors.Cross;
            DoubleBuffered = true;
            // KeyPreview sends Esc to OnKeyDown even while a child control has the focus.
            KeyPreview = true;
        }

        /// <summary>The captured part (null until a rectangle was taken).</summary>
        public Image Image { get; private set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawImage(screen, Point.Empty);
            using (Brush shade = new SolidBrush(Color.FromArgb(96, Color.Black)))
                e.Graphics.FillRectangle(shade, ClientRectangle);
            if (selection.Width > 0 && selection.Height > 0)
            {
                // The selected area is drawn again from the still image over the dark shade, so it
                // appears undimmed.
                e.Graphics.DrawImage(screen, selection, selection, GraphicsUnit.Pixel);
                e.Graphics.DrawRectangle(Pens.DeepSkyBlue, selection);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Setting DialogResult on a modal form closes it.
                DialogResult = DialogResult.Cancel;
                return;
            }
            dragging = true;
            start = e.Location;
            selection = Rectangle.Empty;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!dragging) return;
            // Normalises the corners, so dragging up or left works: start (50,40) and mouse at
            // (10,90) gives left 10, top 40, right 50, bottom 90.
            selection = Rectangle.FromLTRB(Math.Min(start.X, e.X), Math.Min(start.Y, e.Y), Math.Max(start.X, e.X), Math.Max(start.Y, e.Y));
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!dragging) return;
            dragging = false;
            Rectangle r = Rectangle.Intersect(selection, new Rectangle(Point.Empty, screen.Size));
            // A selection smaller than 2 pixels in either direction is ignored and the form stays
            // open, so the user can drag again.
            if (r.Width < 2 || r.Height < 2) return;
            // The clone is a new bitmap owned by the caller, so it stays valid after this form
            // disposes its screen copy.
            Image = screen.Clone(r, screen.PixelFormat);
            DialogResult = DialogResult.OK;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) DialogResult = DialogResult.Cancel;
            base.OnKeyDown(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) screen.Dispose();
            base.Dispose(disposing);
        }
    }
}
