/*
 * Plain settable record of one application: its category, display name, and exe, bat and icon
 * strings.
 */
namespace Installator
{
    /// <summary>
    /// One application of config.xml.
    /// </summary>
    public class AppInfo
    {
        public string CategoryName { get; set; }
        public string AppName { get; set; }
        public string EXE { get; set; }
        public string BAT { get; set; }
        public string Icon { get; set; }
    }
}
