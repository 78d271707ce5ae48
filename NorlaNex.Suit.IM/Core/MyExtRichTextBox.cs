using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace NorlaNex.Suit.IM.Core
{
    /// <summary>
    /// 带图片的富文本框: pictures (MyPicture child controls) sit at text positions. Each picture holds one
    /// place-holder character in the box; Text leaves those characters out, so Text is the message content,
    /// and GetImageInfo gives "position,name|" per picture, where position counts the text before it plus
    /// one per earlier picture. The border is drawn in BorderColor, ActiveBorderColor while focused (or
    /// hovered with HotTrack) and DisabledBorderColor (DisabledBorderWidth pixels, 0 = none) while disabled.
    /// With LineNumberWidth above 0 a gutter of that width beside the box (in its parent) numbers the lines.
    /// </summary>
    public class MyExtRichTextBox : RichTextBox
    {
        /// <summary>Place-holder character of a picture.</summary>
        public const char PictureChar = '\uFFFC';

        private readonly List<MyPicture> pictures = new List<MyPicture>();
        private Color borderColor = Color.FromArgb(173, 183, 190);
        private Color activeBorderColor = Color.FromArgb(255, 128, 0);
        private Color disabledBorderColor = Color.FromArgb(173, 183, 190);
        private bool hot;
        private int disabledBorderWidth = 1;
        private int lineNumberWidth;
        private LineNumberGutter gutter;
        private bool inserting;
        private Control paintedParent;

        public MyExtRichTextBox()
        {
            BorderStyle = BorderStyle.None;
        }

        public Color BorderColor { get { return borderColor; } set { borderColor = value; InvalidateBorder(); } }
        public Color ActiveBorderColor { get { return activeBorderColor; } set { activeBorderColor = value; InvalidateBorder(); } }
        public Color DisabledBorderColor { get { return disabledBorderColor; } set { disabledBorderColor = value; InvalidateBorder(); } }
        /// <summary>Show the active border while the mouse is over the box.</summary>
        public bool HotTrack { get; set; }

        /// <summary>Width of the border while disabled (0: no border).</summary>
        public int DisabledBorderWidth
        {
            get { return disabledBorderWidth; }
            set { disabledBorderWidth = Math.Max(0, value); InvalidateBorder(); }
        }

        /// <summary>Width of the line-number gutter at the left (0: none).</summary>
        public int LineNumberWidth
        {
            get { return lineNumberWidth; }
            set
            {
                int old = lineNumberWidth;
                lineNumberWidth = Math.Max(0, value);
                if (lineNumberWidth > 0 && gutter == null)
                {
                    gutter = new LineNumberGutter(this);
                    if (Parent != null) Parent.Controls.Add(gutter);
                }
                if (gutter != null) gutter.Visible = lineNumberWidth > 0;
                Rectangle r = Bounds;
                SetBounds(r.X - old, r.Y, r.Width + old, r.Height);
            }
        }

        /// <summary>The text without the pictures' place-holder characters.</summary>
        public override string Text
        {
            get { return (base.Text ?? "").Replace(PictureChar.ToString(), ""); }
            set
            {
                ClearPictures();
                base.Text = value;
            }
        }

        /// <summary>Length of the text in the box, the pictures' place-holders included (selection positions).</summary>
        public override int TextLength
        {
            get { return (base.Text ?? "").Length; }
        }

        /// <summary>The pictures in text order.</summary>
        public IList<MyPicture> Pictures
        {
            get { Sync(); return pictures.AsReadOnly(); }
        }

        /// <summary>"pos,name|pos,name|" for the embedded pictures, in text order.</summary>
        public string GetImageInfo()
        {
            Sync();
            StringBuilder sb = new StringBuilder();
            foreach (MyPicture p in pictures)
                sb.Append(p.CharIndex).Append(',').Append(p.Name).Append('|');
            return sb.ToString();
        }

        /// <summary>The first embedded picture with this name, or null.</summary>
        public MyPicture GetPicture(string name)
        {
            return pictures.FirstOrDefault(p => p.Name == name);
        }

        /// <summary>Embeds a picture (or animated gif) at the caret.</summary>
        public MyPicture addGifControl(string name, Image img, PictureBoxSizeMode mode)
        {
            MyPicture pic = new MyPicture { Name = name, Image = img, SizeMode = mode };
            if (mode != PictureBoxSizeMode.AutoSize && img != null)
                pic.Size = img.Size;
            int at = SelectionStart;
            // Pictures after the caret move one character on; the new one takes the caret's place.
            foreach (MyPicture p in pictures)
                if (p.CharIndex >= at) p.CharIndex++;
            pic.CharIndex = at;
            pictures.Add(pic);
            inserting = true;
            try
            {
                SelectedText = PictureChar.ToString();
            }
            finally
            {
                inserting = false;
            }
            Controls.Add(pic);
            Sync();
            return pic;
        }

        /// <summary>Removes every picture (the text keeps no place-holders after a new Text or Clear).</summary>
        public void ClearPictures()
        {
            foreach (MyPicture p in pictures)
            {
                Controls.Remove(p);
            }
            pictures.Clear();
        }

        public new void Clear()
        {
            ClearPictures();
            base.Clear();
        }

        /// <summary>
        /// Matches the pictures to the place-holder characters in text order and moves each to its character.
        /// When text editing deleted place-holders, the surplus pictures are removed from the end.
        /// </summary>
        private void Sync()
        {
            if (inserting) return;
            string text = base.Text ?? "";
            List<int> marks = new List<int>();
            for (int i = 0; i < text.Length; i++)
                if (text[i] == PictureChar) marks.Add(i);
            while (pictures.Count > marks.Count)
            {
                MyPicture last = pictures[pictures.Count - 1];
                Controls.Remove(last);
                pictures.RemoveAt(pictures.Count - 1);
            }
            pictures.Sort((a, b) => a.CharIndex.CompareTo(b.CharIndex));
            for (int i = 0; i < pictures.Count; i++)
            {
                pictures[i].CharIndex = marks[i];
                if (IsHandleCreated)
                    pictures[i].Location = GetPositionFromCharIndex(marks[i]);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            Sync();
            gutter?.Invalidate();
            base.OnTextChanged(e);
        }

        protected override void OnVScroll(EventArgs e)
        {
            Sync();
            gutter?.Invalidate();
            base.OnVScroll(e);
        }

        protected override void OnResize(EventArgs eventargs)
        {
            Sync();
            gutter?.Invalidate();
            base.OnResize(eventargs);
        }

        /// <summary>
        /// With a gutter the box sits LineNumberWidth pixels right of the place it is given; the gutter takes
        /// that strip beside it in the parent.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            int w = lineNumberWidth;
            if (w > 0)
            {
                if (gutter != null && gutter.Parent != null)
                    gutter.SetBounds(x, y, w, height);
                x += w;
                width = Math.Max(0, width - w);
            }
            base.SetBoundsCore(x, y, width, height, specified);
        }

        /// <summary>The gutter beside the box that numbers its visible lines.</summary>
        private class LineNumberGutter : Control
        {
            private readonly MyExtRichTextBox owner;

            public LineNumberGutter(MyExtRichTextBox owner)
            {
                this.owner = owner;
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(owner.BackColor);
                int first = owner.GetLineFromCharIndex(owner.GetCharIndexFromPosition(new Point(1, 1)));
                int lines = owner.Lines.Length;
                using (Brush brush = new SolidBrush(Color.Gray))
                {
                    for (int line = first; line < Math.Max(1, lines); line++)
                    {
                        int index = owner.GetFirstCharIndexFromLine(line);
                        if (index < 0) break;
                        Point p = owner.GetPositionFromCharIndex(index);
                        if (p.Y > Height) break;
                        e.Graphics.DrawString((line + 1).ToString(), owner.Font, brush, 1, p.Y);
                    }
                }
            }
        }

        #region border
        protected override void OnParentChanged(EventArgs e)
        {
            if (paintedParent != null) paintedParent.Paint -= Parent_Paint;
            paintedParent = Parent;
            if (paintedParent != null) paintedParent.Paint += Parent_Paint;
            if (gutter != null)
            {
                gutter.Parent?.Controls.Remove(gutter);
                if (Parent != null) Parent.Controls.Add(gutter);
            }
            base.OnParentChanged(e);
        }

        private void Parent_Paint(object sender, PaintEventArgs e)
        {
            if (!Visible) return;
            Color c = !Enabled ? disabledBorderColor : (Focused || (HotTrack && hot)) ? activeBorderColor : borderColor;
            int width = Enabled ? 1 : disabledBorderWidth;
            if (c.IsEmpty || width == 0) return;
            Rectangle r = Bounds;
            r.Inflate(1, 1);
            using (Pen pen = new Pen(c, width))
                e.Graphics.DrawRectangle(pen, r.X, r.Y, r.Width - 1, r.Height - 1);
        }

        private void InvalidateBorder()
        {
            if (Parent != null)
            {
                Rectangle r = Bounds;
                r.Inflate(2, 2);
                Parent.Invalidate(r);
            }
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); InvalidateBorder(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); InvalidateBorder(); }
        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); InvalidateBorder(); }
        protected override void OnMouseEnter(EventArgs e) { hot = true; base.OnMouseEnter(e); if (HotTrack) InvalidateBorder(); }
        protected override void OnMouseLeave(EventArgs e) { hot = false; base.OnMouseLeave(e); if (HotTrack) InvalidateBorder(); }
        #endregion
    }
}
