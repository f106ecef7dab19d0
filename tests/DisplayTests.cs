using System.Linq;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Display;
using Xunit;
using static BelveNex.Plugins.SystemPlugin.Tests.DescribeTests;

namespace BelveNex.Plugins.SystemPlugin.Tests
{
    /// <summary>
    /// The display's modes, defaults and mode changes, on the display stand-in (one adapter, a
    /// table of seven modes, 1024 x 768 x 32 at 60 Hz to start with).
    /// </summary>
    public class DisplayTests
    {
        [Fact]
        public void ListsTheModesDepthsFrequenciesAndDevice()
        {
            Assert.Equal(new[] { "640", "800", "1024", "1280", "1920", "1920" }, DisplayBase.GetAllWidth());
            Assert.Equal(new[] { "480", "600", "768", "1024", "1080", "1080" }, DisplayBase.GetAllHeight());
            Assert.Equal(new[] { "32", "16" }, DisplayBase.GetAllBit());
            Assert.Equal(new[] { "60", "75" }, DisplayBase.GetAllFrequency());
            Assert.Equal(new[] { "Stand-in display adapter" }, DisplayBase.GetAllDevice());
        }

        [Fact]
        public void ChangesTheModeAndDescribesStepsFromIt()
        {
            new RuntimeResolution(800, 600, 32, 60);
            Assert.Equal(new[] { "800", "600", "32", "60" }, new[] { DisplayClient.Width(), DisplayClient.Height(), DisplayClient.bit(), DisplayClient.Frequency() });
            Assert.Equal("Set the display to 800 x 600, 32 bits, 60 Hz on \"Stand-in display adapter\"", Sentence("<AMCOMPUTER ACTIVITY=\"display\" />"));
            Assert.Equal("Set the display to 1920 x 1080, 32 bits, 75 Hz on \"Second\"",
                Sentence("<AMCOMPUTER ACTIVITY=\"display\" WIDTH=\"1920\" HEIGHT=\"1080\" COLORS=\"32\" FREQUENCY=\"75\" DISPLAY=\"Second\" />"));

            // A mode the device lacks is refused and leaves the mode as it was.
            var e = Assert.Throws<ActivityException>(() => new RuntimeResolution(1024, 768, 16, 75));
            Assert.Equal((int)DisplayError.InvalidDisplay, e.Code);
            Assert.Equal("800", DisplayClient.Width());

            new CResolution(1280, 1024, 32, 60);
            Assert.Equal(new[] { "1280", "1024" }, new[] { DisplayClient.Width(), DisplayClient.Height() });
            new RuntimeResolution(1024, 768, 32, 60);
        }
    }
}
