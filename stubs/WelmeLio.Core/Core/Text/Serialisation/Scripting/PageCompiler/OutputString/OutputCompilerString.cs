// Replacement for the framework's page output to a string (WelmeLio.Core.Text.Serialisation.Scripting); called members only.
using System;
using System.Text;

namespace WelmeLio.Core.Text.Serialisation.Scripting.PageCompiler.OutputString
{
    /// <summary>Collects the text a page processor writes; Result is the text written since the last Clear.</summary>
    public class OutputCompilerString
    {
        private readonly StringBuilder _output = new StringBuilder();

        public String Result => _output.ToString();

        public void Clear()
        {
            _output.Clear();
        }

        public void Write(String text)
        {
            _output.Append(text);
        }
    }
}
