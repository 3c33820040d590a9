using System.Diagnostics;

namespace Dorsavan.Xaml.ScreenObject
{
    /// <summary>
    /// Opens topics of a compiled help file (.chm) in the Windows help viewer.
    /// </summary>
    public abstract class HelpBaseClass
    {
        /// <summary>Gets and sets the full path of the compiled help file.</summary>
        public string DefaultHelpFile { get; set; }

        /// <summary>Opens the topic (a page inside DefaultHelpFile, e.g. "Topic.htm").</summary>
        public void ShowHelpTopic(string topic)
        {
            Process.Start("hh.exe", "\"" + DefaultHelpFile + "::/" + topic + "\"");
        }
    }
}
