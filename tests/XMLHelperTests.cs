/*
 * Tests XMLHelper.ReadConfigFile, which reads config.xml from the working folder. One test writes
 * three application elements and checks their order and attributes. The other starts without the
 * file and checks that an empty config root is written and that no application is returned.
 */
using System.IO;
using System.Xml.Linq;
using Xunit;

namespace Installator.Tests
{
    // Both tests change the working folder, so they stay in one class and never run at the same time.
    public class XMLHelperTests
    {
        /// <summary>
        /// Each test starts in a new, empty temporary folder, so it never sees a config.xml left by
        /// the other test.
        /// </summary>
        private static void EnterNewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
        }

        [Fact]
        public void ReadConfigFile_GivesEveryApplicationWithItsAttributes()
        {
            EnterNewFolder();
            File.WriteAllText("config.xml",
                "<config>" +
                "<application category=\"Office\" name=\"Editor\" exe=\"http://h/editor.msi\" bat=\"http://h/editor.bat\" icon=\"http://h/editor.png\" />" +
                "<application category=\"Office\" name=\"Sheets\" exe=\"http://h/sheets.msi\" bat=\"http://h/sheets.bat\" icon=\"http://h/sheets.ico\" />" +
                "<application category=\"Media\" name=\"Player\" exe=\"http://h/player.exe\" bat=\"http://h/player.cmd\" icon=\"http://h/player.png\" />" +
                "</config>");

            var applications = new XMLHelper().ReadConfigFile();

            // Applications come back in document order, and each one takes its category from its
            // own element.
            Assert.Equal(new[] { "Editor", "Sheets", "Player" }, applications.ConvertAll(a => a.AppName));
            Assert.Equal(new[] { "Office", "Office", "Media" }, applications.ConvertAll(a => a.CategoryName));
            var player = applications[2];
            // The attributes are copied as written, so a bat value ending in .cmd is kept
            // unchanged.
            Assert.Equal("http://h/player.exe", player.EXE);
            Assert.Equal("http://h/player.cmd", player.BAT);
            Assert.Equal("http://h/player.png", player.Icon);
        }

        [Fact]
        public void ReadConfigFile_WithoutConfig_WritesAnEmptyConfigAndGivesNoApplication()
        {
            EnterNewFolder();

            var applications = new XMLHelper().ReadConfigFile();

            Assert.Empty(applications);
            var root = XDocument.Load("config.xml").Root;
            Assert.Equal("config", root.Name.LocalName);
            Assert.False(root.HasElements);
        }
    }
}
