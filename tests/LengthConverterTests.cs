/*
 * Checks LengthConverter's unit conversions against the inch, where one inch is 2.54 cm or 25.4
 * mm, and the pixel count depends on the dots-per-inch argument.
 */
using BillTemplateTools.HelpLib;
using Xunit;

namespace BillTemplateTools.Tests
{
    public class LengthConverterTests
    {
        [Fact]
        public void ConvertsPixelsInchesAndMillimetresAtTheGivenDpi()
        {
            // At 96 dpi, 96 pixels is one inch, so 2.54 cm; 48 pixels on the next line is half an
            // inch, so 12.7 mm.
            Assert.Equal(2.54f, LengthConverter.WidthPixelToCentimetre(96f, 96f), 3);
            Assert.Equal(12.7f, LengthConverter.HeightPixelToMillimetre(48f, 96f), 3);
            Assert.Equal(96f, LengthConverter.WidthCentimetreToPixel(2.54f, 96f), 2);
            Assert.Equal(1f, LengthConverter.MillimetreToInch(25.4f), 3);
        }
    }
}
