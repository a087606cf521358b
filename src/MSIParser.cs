/*
 * Returns the first .msi file in a folder whose name, up to its first digit, matches the given
 * application name exactly, or null if none does.
 */
using System.IO;
using System.Text.RegularExpressions;

namespace Installator
{
    public static class MSIParser
    {
        public static string Get(string installpath, string name)
        {
            // An empty name would otherwise match files whose names start with a digit, because
            // their failed match gives an empty name group.
            if (name == "") return null;

            // The name group stops at the first digit, so "Viewer 2.1" yields "Viewer " with its
            // trailing space.
            var regex = new Regex(@"^(?<name>[^\d]+)(?<num>[\d.]*)(?<description>[^\d.]*).*$");
            foreach (var file in Directory.GetFiles(installpath, "*.msi"))
            {
                var filename = Path.GetFileNameWithoutExtension(file);
                var match = regex.Match(filename);
                var application = match.Groups["name"].Value;
                if (name == application)
                {
                    return file;
                }
            }

            return null;
        }
    }
}
