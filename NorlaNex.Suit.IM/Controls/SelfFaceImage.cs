/*
 * Shows the user's own picture, zoomed to fill the control, and forwards clicks on it as
 * ImageClick with this control as the sender. It starts blank at 40×40 until SetImage supplies a
 * picture.
 */
using System.Drawing;
using System.Windows.Forms;

namespace NorlaNex.Suit.IM.Controls
{
    /// <summary>自己的头像: shows the user's picture (a blank one until SetImage); a click raises ImageClick.</summary>
    public class SelfFaceImage : UserControl
    {
        public delegate void EventHandler(object sender, System.EventArgs e);

        private readonly PictureBox picture = new PictureBox();

        public SelfFaceImage()
        {
            picture.Dock = DockStyle.Fill;
            picture.SizeMode = PictureBoxSizeMode.Zoom;
            picture.Cursor = Cursors.Hand;
            picture.Image = Properties.Resources.Blank("SelfFaceImage40x40", 40, 40);
            // The inner PictureBox covers the whole control, so its clicks are re-raised with this
            // control as sender; nothing is raised while no handler is attached.
            picture.Click += (s, e) => ImageClick?.Invoke(this, e);
            Controls.Add(picture);
        }

        public event EventHandler ImageClick;

        /// <summary>Shown picture.</summary>
        public Image Image { get { return picture.Image; } }

        public void SetImage(Image image)
        {
            // The image is only referenced, not disposed, so the caller keeps ownership of both
            // the old and the new picture.
            picture.Image = image;
        }
    }
}
