/*
 * Serves two image lists, built on first use, of empty fixed-size 32-bit bitmaps. View and entity
 * icons are addressed by index properties whose values are positions in those lists.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PELDEBEX.Client.Icon
{
    /// <summary>The 32x32 view icons (blank placeholders; the product's images are not available).</summary>
    public static class Control32IconList
    {
        private static ImageList _imageList;

        public static int DayView => 0;
        public static int WorkWeekView => 1;
        public static int WeekView => 2;
        public static int MonthView => 3;

        /// <summary>
        /// Built once with four images, so each of the view indexes 0 to 3 is valid.
        /// </summary>
        public static ImageList ImageList => _imageList ??= IconListFactory.Create(32, 4);
    }

    /// <summary>The 16x16 entity icons (blank placeholders; the product's images are not available).</summary>
    public static class ControlIconList
    {
        private static ImageList _imageList;

        public static int Contact => 0;
        public static int Company => 1;
        public static int Project => 2;

        /// <summary>
        /// Built once with three images, matching the three entity indexes 0 to 2.
        /// </summary>
        public static ImageList ImageList => _imageList ??= IconListFactory.Create(16, 3);
    }

    internal static class IconListFactory
    {
        /// <summary>
        /// Adds count empty bitmaps, so indexes 0 to count-1 exist in the list it returns.
        /// </summary>
        public static ImageList Create(int size, int count)
        {
            ImageList imageList = new ImageList { ImageSize = new Size(size, size), ColorDepth = ColorDepth.Depth32Bit };
            for (int i = 0; i < count; i++)
                imageList.Images.Add(new Bitmap(size, size));
            return imageList;
        }
    }
}
