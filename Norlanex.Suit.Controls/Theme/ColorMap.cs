using System;
using System.Drawing;

namespace Norlanex.Suit.Controls.Theme
{
    /// <summary>
    /// 主题中定义的颜色
    /// </summary>
    public enum ColorDefine
    {
        /// <summary>百分百主题下透明背景上的提示文字颜色</summary>
        BackGround_Tome100_Text_Transparent
    }

    /// <summary>
    /// 一个颜色（或两个颜色组成的渐变段）及其透明度和在渐变中的位置（0..1）。
    /// 只给名称时，"颜色名-亮度" 形式（如 "Red-36"）取该颜色色相在给定亮度（百分比）下的颜色。
    /// </summary>
    public class ColorMap
    {
        private ColorMap(Color value, Color endValue, float alpha, float position)
        {
            alpha = Math.Max(0f, Math.Min(1f, alpha));
            Value = Color.FromArgb((int)(255 * alpha), value);
            EndValue = Color.FromArgb((int)(255 * alpha), endValue);
            Position = position;
        }

        /// <summary>颜色（已按透明度处理）</summary>
        public Color Value { get; private set; }
        /// <summary>渐变段的结束颜色；单色时与 Value 相同</summary>
        public Color EndValue { get; private set; }
        /// <summary>在渐变中的位置（0..1）</summary>
        public float Position { get; private set; }

        /// <summary>Whether this map is a two-colour segment rather than a single stop.</summary>
        internal bool IsSegment
        {
            get { return Value != EndValue; }
        }

        /// <summary>
        /// 按名称和 html 颜色（"#RRGGBB"）取颜色；html 为空时按名称（"颜色名-亮度"，如 "Red-36"）取。
        /// </summary>
        public static ColorMap GetInstance(string name, string html, float alpha, float position)
        {
            Color color = !string.IsNullOrEmpty(html) ? BrushHelper.ToColor(html) : FromPalette(name);
            return new ColorMap(color, color, alpha, position);
        }

        /// <summary>两个颜色组成的渐变段</summary>
        public static ColorMap GetInstance(Color begin, Color end, int alpha, int position)
        {
            return new ColorMap(begin, end, alpha, position);
        }

        /// <summary>主题定义的颜色</summary>
        public static ColorMap GetInstance(ColorDefine define)
        {
            switch (define)
            {
                case ColorDefine.BackGround_Tome100_Text_Transparent:
                    return new ColorMap(Color.FromArgb(160, 160, 160), Color.FromArgb(160, 160, 160), 1f, 0f);
                default:
                    throw new ArgumentOutOfRangeException("define");
            }
        }

        private static Color FromPalette(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("颜色名称不能为空", "name");
            int dash = name.LastIndexOf('-');
            int lightness;
            if (dash > 0 && int.TryParse(name.Substring(dash + 1), out lightness))
            {
                Color baseColor = Color.FromName(name.Substring(0, dash));
                if (baseColor.IsKnownColor || baseColor.A != 0)
                    return FromHsl(baseColor.GetHue(), baseColor.GetSaturation(), Math.Max(0, Math.Min(100, lightness)) / 100f);
            }
            throw new ArgumentException("未定义的颜色名称: " + name, "name");
        }

        private static Color FromHsl(float hue, float saturation, float lightness)
        {
            float c = (1 - Math.Abs(2 * lightness - 1)) * saturation;
            float h = hue / 60f;
            float x = c * (1 - Math.Abs(h % 2 - 1));
            float r = 0, g = 0, b = 0;
            if (h < 1) { r = c; g = x; }
            else if (h < 2) { r = x; g = c; }
            else if (h < 3) { g = c; b = x; }
            else if (h < 4) { g = x; b = c; }
            else if (h < 5) { r = x; b = c; }
            else { r = c; b = x; }
            float m = lightness - c / 2;
            return Color.FromArgb((int)Math.Round((r + m) * 255), (int)Math.Round((g + m) * 255), (int)Math.Round((b + m) * 255));
        }
    }
}
