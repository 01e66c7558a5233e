/*
 * Static conversions between inches, centimetres, millimetres and device pixels; widths use
 * horizontal DPI and heights vertical DPI, taken from a Graphics or passed in. Every conversion
 * goes through inches: 2.54 cm or 25.4 mm per inch, and the inverse factors 0.39370078 (1/2.54)
 * and 0.03937008 (1/25.4).
 */
using System.Drawing;

namespace BillTemplateTools.HelpLib
{
    public class LengthConverter
    {
        public static float InchToCentimetre(float inch)
        {
            return inch * 2.54F;
        }

        public static float WidthPixelToCentimetre(float pixel, System.Drawing.Graphics g)
        {
            // Example: 96 pixels at 96 DPI is 1 inch, so 2.54 cm.
            return LengthConverter.InchToCentimetre(pixel / g.DpiX);
        }

        /// <summary>
        /// A DPI of zero gives Infinity, or NaN for zero pixels, rather than an exception, since
        /// these are float divisions.
        /// </summary>
        public static float WidthPixelToCentimetre(float pixel, float DpiX)
        {
            return LengthConverter.InchToCentimetre(pixel / DpiX);
        }

        public static float HeightPixelToCentimetre(float pixel, Graphics g)
        {
            return LengthConverter.InchToCentimetre(pixel / g.DpiY);
        }

        public static float HeightPixelToCentimetre(float pixel, float DpiY)
        {
            return LengthConverter.InchToCentimetre(pixel / DpiY);
        }

        public static float CentimetreToInch(float centimetre)
        {
            // Round trip: 2.54 cm × 0.39370078 gives 1 inch to float precision.
            return centimetre * 0.39370078F;
        }

        public static float MillimetreToInch(float millimetre)
        {
            return millimetre * 0.03937008F;
        }

        public static float WidthPixelToInch(float pixel,System.Drawing.Graphics g)
        {
            return pixel/g.DpiX;
        }

        public static float HeightPixelToInch(float pixel, System.Drawing.Graphics g)
        {
            return pixel/g.DpiY;
        }

        public static float WidthPixelToInch(float pixel, float DpiX)
        {
            return pixel/DpiX;
        }

        public static float HeightPixelToInch(float pixel, float DpiY)
        {
            return pixel/DpiY;
        }

        public static float InchToMillimetre(float inch)
        {
            return inch * 25.4F;
        }

        public static float WidthPixelToMillimetre(float pixel, System.Drawing.Graphics g)
        {
            return LengthConverter.InchToMillimetre(pixel / g.DpiX);
        }

        public static float HeightPixelToMillimetre(float pixel, System.Drawing.Graphics g)
        {
            return LengthConverter.InchToMillimetre(pixel / g.DpiY);
        }

        public static float WidthPixelToMillimetre(float pixel, float DpiX)
        {
            return LengthConverter.InchToMillimetre(pixel / DpiX);
        }

        public static float HeightPixelToMillimetre(float pixel, float DpiY)
        {
            return LengthConverter.InchToMillimetre(pixel / DpiY);
        }

        public static float WidthCentimetreToPixel(float centimetre, System.Drawing.Graphics g)
        {
            // Example: 2.54 cm at 300 DPI is 1 inch, so about 300 pixels; the result is not
            // rounded to whole pixels.
            return LengthConverter.CentimetreToInch(centimetre) * g.DpiX;
        }

        public static float WidthMillimetreToPixel(float millimetre, System.Drawing.Graphics g)
        {
            // Example: 10 mm at 96 DPI is 10 × 0.03937008 = 0.3937 inch, about 37.8 pixels.
            return LengthConverter.MillimetreToInch(millimetre) * g.DpiX;
        }

        public static float WidthInchToPixel(float inch, System.Drawing.Graphics g)
        {
            return inch * g.DpiX;
        }

        public static float HeightCentimetreToPixel(float centimetre,System.Drawing.Graphics g)
        {
            return LengthConverter.CentimetreToInch(centimetre) * g.DpiY;
        }

        public static float HeightMillimetreToPixel(float millimetre, System.Drawing.Graphics g)
        {
            return LengthConverter.MillimetreToInch(millimetre) * g.DpiY;
        }

        public static float HeightInchToPixel(float inch, System.Drawing.Graphics g)
        {
            return inch * g.DpiY;
        }

        public static float WidthCentimetreToPixel(float centimetre, float DpiX)
        {
            return LengthConverter.CentimetreToInch(centimetre) * DpiX;
        }

        public static float WidthMillimetreToPixel(float millimetre, float DpiX)
        {
            return LengthConverter.MillimetreToInch(millimetre) * DpiX;
        }

        public static float WidthInchToPixel(float inch, float DpiX)
        {
            return inch * DpiX;
        }

        public static float HeightCentimetreToPixel(float centimetre, float DpiY)
        {
            return LengthConverter.CentimetreToInch(centimetre) * DpiY;
        }

        public static float HeightMillimetreToPixel(float millimetre, float DpiY)
        {
            return LengthConverter.MillimetreToInch(millimetre) * DpiY;
        }

        public static float HeightInchToPixel(float inch, float DpiY)
        {
            return inch * DpiY;
        }
    }
}
