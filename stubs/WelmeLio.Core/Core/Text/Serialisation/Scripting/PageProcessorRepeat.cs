// Replacement for the framework's repeating page processor (WelmeLio.Core.Text.Serialisation.Scripting); called members only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using WelmeLio.Core.Text.Serialisation.Scripting.Interfaces;
using WelmeLio.Core.Text.Serialisation.Scripting.PageCompiler.OutputString;
using WelmeLio.Core.Text.Serialisation.Scripting.Parser;

namespace WelmeLio.Core.Text.Serialisation.Scripting
{
    /// <summary>
    /// Writes a template once per ProcessNext, its tokens read from TokenSource as they stand
    /// then (an unknown token writes nothing). Initialise parses the template and clears the
    /// output; Finalise ends the page and leaves the output as written.
    /// </summary>
    public class PageProcessorRepeat
    {
        private readonly ITokenParser _parser;
        private readonly OutputCompilerString _compiler;
        private List<ParsedPart> _parts = new List<ParsedPart>();

        /// <param name="preserveWhiteSpace">Keeps text of white space only between tokens (a "&lt;%Name%&gt;" parser drops it otherwise).</param>
        public PageProcessorRepeat(ITokenParser parser, OutputCompilerString compiler, Boolean preserveWhiteSpace)
        {
            _parser = parser;
            _compiler = compiler;
            if (parser is TokenParserDirectASP parserASP)
            {
                parserASP.CleanWhiteSpace = !preserveWhiteSpace;
            }
        }

        public TokenSourceCollection TokenSource { get; } = new TokenSourceCollection();

        public void Initialise(String template)
        {
            _parts = _parser.GetStringParts(template ?? String.Empty).ToList();
            _compiler.Clear();
        }

        public void ProcessNext()
        {
            foreach (ParsedPart part in _parts)
            {
                if (part.PartType == ParsedPart.Type.Text)
                {
                    _compiler.Write(part.Content);
                }
                else
                {
                    Object value = TokenSource.ResolveTokenValue(part.Content);
                    _compiler.Write(value == null ? String.Empty : Convert.ToString(value, CultureInfo.InvariantCulture));
                }
            }
        }

        /// <param name="completed">Whether the page ran to its end (false when it was stopped).</param>
        public void Finalise(Boolean completed)
        {
        }
    }
}
