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
    /// hovered with HotTrack) and DisabledBorderColor while disabled.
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
        private bool inserting;
        private Control paintedParent;
        private int disabledBorderWidth = 1;
        private int lineNumberWidth;

        public MyExtRichTextBox()
        {
            BorderStyle = BorderStyle.None;
        }

        public Color BorderColor { get { return borderColor; } set { borderColor = value; InvalidateBorder(); } }
        public Color ActiveBorderColor { get { return activeBorderColor; } set { activeBorderColor = value; InvalidateBorder(); } }
        public Color DisabledBorderColor { get { return disabledBorderColor; } set { disabledBorderColor = value; InvalidateBorder(); } }
        /// <summary>Show the active border while the mouse is over the box.</summary>
        public bool HotTrack { get; set; }
        /// <summary>Width of the border drawn while the box is disabled (0: none).</summary>
        public int DisabledBorderWidth { get { return disabledBorderWidth; } set { disabledBorderWidth = Math.Max(0, value); InvalidateBorder(); } }
        /// <summary>Width of the left gutter in which the line numbers are drawn (0: no line numbers); the text is indented by it.</summary>
        public int LineNumberWidth { get { return lineNumberWidth; } set { lineNumberWidth = Math.Max(0, value); IndentForLineNumbers(); Invalidate(); } }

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
            IndentForLineNumbers();
            base.OnTextChanged(e);
        }

        protected override void OnVScroll(EventArgs e)
        {
            Sync();
            base.OnVScroll(e);
        }

        protected override void OnResize(EventArgs eventargs)
        {
            Sync();
            base.OnResize(eventargs);
        }

        #region line numbers
        /// <summary>Keeps the text out of the line-number gutter (the whole text is indented by LineNumberWidth).</summary>
        private void IndentForLineNumbers()
        {
            if (lineNumberWidth == 0 || inserting || !IsHandleCreated || TextLength == 0) return;
            int start = SelectionStart, length = SelectionLength;
            inserting = true;
            try
            {
                Select(0, TextLength);
                if (SelectionIndent != lineNumberWidth) SelectionIndent = lineNumberWidth;
                Select(start, length);
            }
            finally
            {
                inserting = false;
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            IndentForLineNumbers();
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == 0x000F && lineNumberWidth > 0 && TextLength > 0) // WM_PAINT: numbers over the gutter
            {
                using (Graphics g = CreateGraphics())
                using (Brush brush = new SolidBrush(SystemColors.GrayText))
                {
                    int lines = GetLineFromCharIndex(TextLength) + 1;
                    for (int i = 0; i < lines; i++)
                    {
                        int first = GetFirstCharIndexFromLine(i);
                        if (first < 0) break;
                        Point at = GetPositionFromCharIndex(first);
                        if (at.Y > ClientSize.Height) break;
                        if (at.Y + Font.Height >= 0)
                            g.DrawString((i + 1).ToString(), Font, brush, new RectangleF(0, at.Y, lineNumberWidth, Font.Height));
                    }
                }
            }
        }
        #endregion

        #region border
        protected override void OnParentChanged(EventArgs e)
        {
            if (paintedParent != null) paintedParent.Paint -= Parent_Paint;
            paintedParent = Parent;
            if (paintedParent != null) paintedParent.Paint += Parent_Paint;
            base.OnParentChanged(e);
        }

        private void Parent_Paint(object sender, PaintEventArgs e)
        {
            if (!Visible) return;
            Color c = !Enabled ? disabledBorderColor : (Focused || (HotTrack && hot)) ? activeBorderColor : borderColor;
            if (c.IsEmpty || (!Enabled && disabledBorderWidth == 0)) return;
            Rectangle r = Bounds;
            r.Inflate(1, 1);
            using (Pen pen = new Pen(c, Enabled ? 1 : disabledBorderWidth))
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
