using System.Windows;
using System.Windows.Media;

namespace NewEC
{
    public static class Util
    {
        /// <summary>
        /// Moves each channel 1/n of the way to 255; alpha is kept.
        /// </summary>
        public static Color Lighter(Color color, int n)
        {
            return Color.FromArgb(color.A,
                (byte)(color.R + (255 - color.R) / n),
                (byte)(color.G + (255 - color.G) / n),
                (byte)(color.B + (255 - color.B) / n));
        }

        /// <summary>
        /// Moves each channel 1/n of the way to 0; alpha is kept.
        /// </summary>
        public static Color Darker(Color color, int n)
        {
            return Color.FromArgb(color.A,
                (byte)(color.R - color.R / n),
                (byte)(color.G - color.G / n),
                (byte)(color.B - color.B / n));
        }

        // the element's top left corner relative to the ancestor
        public static double ActualLeft(this FrameworkElement element, Visual ancestor)
        {
            return element.TransformToAncestor(ancestor).Transform(new Point(0, 0)).X;
        }

        public static double ActualTop(this FrameworkElement element, Visual ancestor)
        {
            return element.TransformToAncestor(ancestor).Transform(new Point(0, 0)).Y;
        }
    }
}
