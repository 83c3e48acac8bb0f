/*
 * Fixed app colors: a primary blue, three translucent variants that share its RGB, plus a green,
 * an orange, a background tint and white.
 */
using System.Drawing;

namespace SOLTALIX.App.Core.Constants
{
    public static class ColorConstants
    {
        public static readonly Color Primary = Color.FromArgb(10, 32, 117);
        /// <summary>
        /// Alpha values 153, 62 and 31 out of 255 give about 60%, 24% and 12% opacity, matching the
        /// suffixes.
        /// </summary>
        public static readonly Color Primary60 = Color.FromArgb(153, 10, 32, 117);
        public static readonly Color Primary24 = Color.FromArgb(62, 10, 32, 117);
        public static readonly Color Primary12 = Color.FromArgb(31, 10, 32, 117);

        public static readonly Color DefaultGreen = Color.FromArgb(23, 182, 116);
        public static readonly Color DefaultOrange = Color.FromArgb(233, 120, 72);
        public static readonly Color DefaultBackgroundColor = Color.FromArgb(245, 246, 250);
        public static readonly Color White = Color.FromArgb(255, 255, 255);
   }
}
