// Replacement for the framework's template part (WelmeLio.Core.Text.Serialisation.Scripting); called members only.
using System;

namespace WelmeLio.Core.Text.Serialisation.Scripting.Interfaces
{
    /// <summary>A part of a template: text as written (Text) or a token (Source, also named Token; its name as Content).</summary>
    public class ParsedPart
    {
        public enum Type
        {
            Text,
            Source,
            Token = Source
        }

        public ParsedPart(Type partType, String content)
        {
            PartType = partType;
            Content = content;
        }

        public Type PartType { get; }

        public String Content { get; }
    }
}
