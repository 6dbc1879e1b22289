using System;
using System.Drawing;
using System.Globalization;

namespace garviNo.Helpers
{
    /// <summary>
    /// Text forms of points, sizes and rectangles in graphics.xml and the settings file: plain
    /// comma-separated integers, the same on every culture.
    /// </summary>
    public static class XmlFormatting
    {
        /// <summary>
        /// Writes a point as "x,y".
        /// </summary>
        public static string WritePointFormat(Point point)
        {
            return Join(point.X, point.Y);
        }

        /// <summary>
        /// Reads a point written by <see cref="WritePointFormat"/>.
        /// </summary>
        public static Point ParsePointFormat(string text)
        {
            int[] values = Split(text, 2);
            return new Point(values[0], values[1]);
        }

        /// <summary>
        /// Writes a size as "width,height".
        /// </summary>
        public static string WriteSizeFormat(Size size)
        {
            return Join(size.Width, size.Height);
        }

        /// <summary>
        /// Reads a size written by <see cref="WriteSizeFormat"/>.
        /// </summary>
        public static Size ParseSizeFormat(string text)
        {
            int[] values = Split(text, 2);
            return new Size(values[0], values[1]);
        }

        /// <summary>
        /// Writes a rectangle as "x,y,width,height".
        /// </summary>
        public static string WriteRectangleFormat(Rectangle rectangle)
        {
            return Join(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        /// <summary>
        /// Reads a rectangle written by <see cref="WriteRectangleFormat"/>.
        /// </summary>
        public static Rectangle ParseRectangleFormat(string text)
        {
            int[] values = Split(text, 4);
            return new Rectangle(values[0], values[1], values[2], values[3]);
        }

        private static string Join(params int[] values)
        {
            return string.Join(",", Array.ConvertAll(values, v => v.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// A text with another count of numbers than expected throws a FormatException.
        /// </summary>
        private static int[] Split(string text, int count)
        {
            string[] parts = text.Split(',');
            if (parts.Length != count)
                throw new FormatException(string.Format("Expected {0} numbers in '{1}'.", count, text));

            return Array.ConvertAll(parts, p => int.Parse(p.Trim(), CultureInfo.InvariantCulture));
        }
    }
}
