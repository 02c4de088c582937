using System.Collections.Generic;

namespace DataApp.Shared.WPFGUI.ViewWindow.EditorToken.Parameters
{
    /// <summary>
    /// The text handed to the token editor and, when the editor closes with OK, the text edited;
    /// the tokens are the names the text may hold as &lt;%Name%&gt;.
    /// </summary>
    public class EditorTokenParameters
    {
        public string Title { get; set; } = "Edit Template";

        public string Text { get; set; } = string.Empty;

        public IList<string> Tokens { get; set; } = new List<string>();
    }
}
