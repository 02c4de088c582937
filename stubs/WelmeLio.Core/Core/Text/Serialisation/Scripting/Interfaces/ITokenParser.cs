// Replacement for the framework's template parser contract (WelmeLio.Core.Text.Serialisation.Scripting); called members only.
using System;
using System.Collections.Generic;

namespace WelmeLio.Core.Text.Serialisation.Scripting.Interfaces
{
    /// <summary>Splits a template into text and tokens.</summary>
    public interface ITokenParser
    {
        IEnumerable<ParsedPart> GetStringParts(String text);
    }
}
