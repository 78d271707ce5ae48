/*
 * Builds a vertical GDI+ brush for a rectangle from an ordered list of colour entries. CreateBrush
 * turns the entries into gradient stops, either at each entry's own clamped Position or, when any
 * entry is a segment, as equal slices of the height. It then pads the stops to cover 0 to 1 and
 * hands them to a LinearGradientBrush as interpolation colours. Name and Tag are only carried
 * along.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Norlanex.Suit.Controls.Theme
{
    /// <summary>
    /// 纵向线性渐变画刷的定义：ColorMaps 中的单色按各自的 Position 作为渐变点，
    /// 两色的渐变段按顺序平分整个高度。
    /// </summary>
    public class LinearGradientBrushMap
    {
        /// <summary>
        /// Callers fill this through ColorMaps; order matters in segment mode, where an entry's
        /// index decides its slice.
        /// </summary>
        private readonly List<ColorMap> colorMaps;

        /// <param name="name">名称</param>
        /// <param name="count">预计的颜色数</param>
        /// <param name="tag">附加数据</param>
        public LinearGradientBrushMap(string name, int count, object tag)
        {
            Name = name;
            Tag = tag;
            // Math.Max keeps a negative count from making the List constructor throw.
            colorMaps = new List<ColorMap>(Math.Max(0, count));
        }

        public string Name { get; private set; }
        public object Tag { get; private set; }

        public List<ColorMap> ColorMaps
        {
            get { return colorMaps; }
        }

        /// <summary>
        /// Creates the brush for a rectangle; null without colours.
        /// </summary>
        public Brush CreateBrush(Rectangle rect)
        {
            if (colorMaps.Count == 0 || rect.Width <= 0 || rect.Height <= 0)
                return null;
            if (colorMaps.Count == 1 && !colorMaps[0].IsSegment)
                return new SolidBrush(colorMaps[0].Value);
            var stops = new List<KeyValuePair<float, Color>>();
            // One segment entry switches every entry to slice mode, so an entry with IsSegment
            // false then also runs from Value to EndValue.
            bool segments = colorMaps.Exists(m => m.IsSegment);
            for (int i = 0; i < colorMaps.Count; i++)
            {
                ColorMap map = colorMaps[i];
                if (segments)
                {
                    // With three entries the slices are 0 to 1/3, 1/3 to 2/3 and 2/3 to 1; each
                    // inner boundary gets two stops, the end colour of one slice and the start
                    // colour of the next.
                    stops.Add(new KeyValuePair<float, Color>((float)i / colorMaps.Count, map.Value));
                    stops.Add(new KeyValuePair<float, Color>((float)(i + 1) / colorMaps.Count, map.EndValue));
                }
                else
                {
                    stops.Add(new KeyValuePair<float, Color>(Math.Max(0f, Math.Min(1f, map.Position)), map.Value));
                }
            }
            stops.Sort((a, b) => a.Key.CompareTo(b.Key));
            // ColorBlend needs its first position at 0 and its last at 1, so a gap at either end
            // is filled with the nearest colour: positions 0.2 and 0.8 become 0, 0.2, 0.8, 1.
            if (stops[0].Key > 0f)
                stops.Insert(0, new KeyValuePair<float, Color>(0f, stops[0].Value));
            if (stops[stops.Count - 1].Key < 1f)
                stops.Add(new KeyValuePair<float, Color>(1f, stops[stops.Count - 1].Value));
            // The brush rectangle is one pixel taller so the last row gets the end colour, not a wrap.
            var brushRect = new Rectangle(rect.X, rect.Y - 1, rect.Width, rect.Height + 2);
            var brush = new LinearGradientBrush(brushRect, stops[0].Value, stops[stops.Count - 1].Value, LinearGradientMode.Vertical);
            var blend = new ColorBlend(stops.Count);
            blend.Colors = stops.ConvertAll(s => s.Value).ToArray();
            blend.Positions = stops.ConvertAll(s => s.Key).ToArray();
            brush.InterpolationColors = blend;
            return brush;
        }
    }
}
