using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using TelsaVan;
using Xunit;

namespace RCTConsole.Tests
{
    public class TelsaVanTests
    {
        [Fact]
        public void SettingsSaveValuesAndEncryptedPassword()
        {
            using (var dir = new TestFolder())
            {
                string file = dir.File("winsd9.xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Settings />\n");
                var settings = new WSD9Settings(file);
                Assert.Equal("", settings.ErrorMessage);
                settings.UICultureName = "de-DE";
                settings.Simulation = true;
                settings.GetPassword();
                Assert.False(settings.IsPasswordSet());
                Assert.False(settings.CheckPassword("wrong"));
                Assert.True(settings.CheckPassword(settings.GetReferencePassword()));
                Assert.True(settings.IsPasswordSet());
                Assert.True(settings.ChangeReferencePassword(settings.GetReferencePassword(), "secret42"));
                settings.SavePassword();
                Assert.True(settings.Save());
                Assert.DoesNotContain("secret42", File.ReadAllText(file));

                var reloaded = new WSD9Settings(file);
                reloaded.GetPassword();
                Assert.Equal("de-DE", reloaded.UICultureName);
                Assert.True(reloaded.Simulation);
                Assert.False(reloaded.CheckPassword("wrong"));
                Assert.True(reloaded.CheckPassword("secret42"));
            }
        }

        [Fact]
        public void LocalizerSwitchesLanguageAndFallsBackToTheFirst()
        {
            using (var dir = new TestFolder())
            {
                dir.File("test.lang.xml", @"<?xml version='1.0' encoding='utf-8'?>
<languages>
  <language id='en-US' imageName='en' displayName='English' englishName='English' nativeName='English'>
    <section id='Main'><string id='Hello'>Hello{B}</string><string id='Only'>Only English</string></section>
  </language>
  <language id='de-DE' imageName='de' displayName='Deutsch' englishName='German' nativeName='Deutsch'>
    <section id='Main'><string id='Hello'>Hallo</string><string id='Only'></string></section>
  </language>
</languages>");
                var localizer = new WSD9Localizer(dir.File("test.locx", @"<?xml version='1.0' encoding='utf-8'?>
<localization><file fileName='test.lang.xml' /><macros><macro id='{B}' code='&lt;b&gt;' note='bold' /></macros></localization>"));
                Assert.Null(localizer.LastError);
                Assert.Equal("Hello<b>", localizer.GetText("Main", "Hello"));
                localizer.Languages.ActiveLanguageID = "de-DE";
                Assert.Equal("Hallo", localizer.GetText("Main", "Hello"));
                Assert.Equal("Only English", localizer.GetText("Main", "Only"));
            }
        }

        [Fact]
        public void LocalizerKeepsTheErrorOfALanguageFileThatFailsToLoad()
        {
            using (var dir = new TestFolder())
            {
                dir.File("test.lang.xml", "<languages><language id='en-US' imageName='en' displayName='English' englishName='English' nativeName='English' /></languages>");
                Ui.When(f => f.Text == "ScrewDRIVER9", f => f.Close());         // the message that reports it
                var localizer = new WSD9Localizer(dir.File("test.locx", "<localization><file fileName='test.lang.xml' /><file fileName='missing.lang.xml' /></localization>"));
                Assert.IsType<FileNotFoundException>(localizer.LastError);
            }
        }

        [Fact]
        public void UnitKeepsSlopeAndOffsetReadableOnAnotherMachine()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Unit ID='1' Title='g/s' Slope='1000' Offset='0' />");
            var unit = new WSD9Unit(doc.DocumentElement, null);
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("fa-IR");   // "/" as its decimal separator
                unit.Slope = 1.5;
                unit.Offset = 0.25;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                Assert.Equal(1.5, unit.Slope);
                Assert.Equal(0.25, unit.Offset);
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public void HexTryMethodsRefuseMoreDigitsThanFit()
        {
            byte b = 0; ushort u = 0; uint i = 0;
            Assert.False(WSD9Utility.lsTryToByte("1FF", ref b));
            Assert.False(WSD9Utility.lsTryToUInt16("1FFFF", ref u));
            Assert.False(WSD9Utility.lsTryToUInt32("1FFFFFFFF", ref i));
            Assert.True(WSD9Utility.lsTryToByte("A5", ref b));
            Assert.Equal(0xA5, b);
        }

        [Fact]
        public void StatisticsComputeAverageDeviationRangeSlopeAndOffset()
        {
            var stat = new WSD9Statistics();
            foreach (var v in new[] { 1.0, 2, 3 }) stat.Add(v);
            stat.Finish();
            Assert.Equal(2, stat.Average, 9);
            Assert.Equal(1, stat.StdDev, 9);
            Assert.Equal(2, stat.Range, 9);

            var xy = new WSD9StatisticsXY();
            xy.Add(1, 3); xy.Add(2, 5); xy.Add(3, 7);
            xy.Finish();
            Assert.Equal(2, xy.Slope, 9);
            Assert.Equal(1, xy.Offset, 9);
        }
    }
}
