using System;

namespace DataStream.WPFGUI.WindowView.EditorScript.Parameters
{
    /// <summary>
    /// The script handed to the script editor and, when the editor closes with OK, the script
    /// edited; the preview function turns a script into the text it produces.
    /// </summary>
    public class EditorScriptParameters
    {
        public string Title { get; set; } = "Edit Script";

        public string ScriptText { get; set; } = string.Empty;

        /// <summary>
        /// Creates the preview text for a script, or is null when the script has no preview.
        /// </summary>
        public Func<string, string> PreviewCreate { get; set; }
    }
}
