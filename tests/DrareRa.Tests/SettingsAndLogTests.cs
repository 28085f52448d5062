/*
 * Checks that settings read by XmlSerializer keep their port, or get 15001 when CommPort is
 * absent, and that WriteLog appends a line ending in the level and message.
 */
namespace DrareRa.Tests
{
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using DrareRa.DataStructures;
    using DrareRa.Logging;
    using Xunit;

    /// <summary>
    /// Tests of the settings rules that the window's loadSettings rests on, and of the log.
    /// </summary>
    public class SettingsAndLogTests
    {
        [Theory]
        [InlineData("<CommPort>16000</CommPort>", 16000)]
        [InlineData("", 15001)]
        public void ReadSettingsKeepTheirPortOrGetTheDefault(string members, int port)
        {
            // Without a CommPort element the int stays 0, which AddDefaults turns into 15001;
            // 16000 is kept as read.
            string xml = "<RemoteDisplaySettings>" + members + "</RemoteDisplaySettings>";
            XmlReader reader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings() { CheckCharacters = false });
            RemoteDisplaySettings settings = (RemoteDisplaySettings)new XmlSerializer(typeof(RemoteDisplaySettings)).Deserialize(reader);
            settings.CheckForNulls();
            settings.AddDefaults();
            Assert.Equal(port, settings.CommPort);
        }

        [Fact]
        public void WriteLogAppendsTheLevelAndMessageToTheLog()
        {
            Logger.WriteLog(Logger.LogLevel.Severe, "settings could not be loaded");
            string[] lines = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(typeof(Logger).Assembly.Location), "log.txt"));
            // Only the end of the line is compared because it begins with the current time, and
            // the last line is used because the log is only ever appended to.
            Assert.EndsWith(" Severe: settings could not be loaded", lines[lines.Length - 1]);
        }
    }
}
