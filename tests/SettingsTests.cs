/*
 * Checks that Settings starts at its defaults, leaves them when one visibility flag changes, and
 * keeps both changed and untouched flags through Serialize and Deserialize.
 */
using Xunit;

namespace PrisaTix.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SavedSettingsAreReadBackWithTheirFlags()
        {
            Settings settings = new Settings();
            Assert.True(settings.IsDefault());

            // The last flag IsDefault tests, changed alone.
            settings.SMIColumnVisibilityTextIntegrator = false;
            Assert.False(settings.IsDefault());

            settings.SMIColumnUnitID = true;
            Settings read = (Settings)Settings.Deserialize(Settings.Serialize(settings));

            Assert.True(read.SMIColumnUnitID);
            Assert.False(read.SMIColumnVisibilityTextIntegrator);
            // This flag was never set, so it keeps the value a new Settings starts with.
            Assert.True(read.SMIColumnVisibilityConnected);
            Assert.False(read.IsDefault());
        }
    }
}
