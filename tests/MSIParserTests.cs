/*
 * Checks that MSIParser.Get returns the full path of the .msi file in a folder whose name begins
 * with the given name, and returns null when no file matches.
 */
using System.IO;
using Xunit;

namespace Installator.Tests
{
    public class MSIParserTests
    {
        [Fact]
        public void Get_FindsThePackageByItsExactLeadingName()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            foreach (var name in new[] { "Editor2.1 setup.msi", "Player10 full.msi", "Notes1.0 setup.exe", "Viewer3.0.msi", "Tool.msi" })
            {
                File.WriteAllText(Path.Combine(folder, name), "");
            }

            Assert.Equal(Path.Combine(folder, "Editor2.1 setup.msi"), MSIParser.Get(folder, "Editor"));
            Assert.Equal(Path.Combine(folder, "Viewer3.0.msi"), MSIParser.Get(folder, "Viewer"));
            Assert.Equal(Path.Combine(folder, "Tool.msi"), MSIParser.Get(folder, "Tool"));
            // As these asserts require, matching is case-sensitive, an .exe with the name does not
            // count, and an empty name finds nothing.
            Assert.Null(MSIParser.Get(folder, "editor"));
            Assert.Null(MSIParser.Get(folder, "Notes"));
            Assert.Null(MSIParser.Get(folder, "Unknown"));
            Assert.Null(MSIParser.Get(folder, ""));
        }
    }
}
