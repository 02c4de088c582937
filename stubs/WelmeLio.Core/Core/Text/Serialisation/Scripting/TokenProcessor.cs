// Replacement for the framework's template token processor (WelmeLio.Core.Text.Serialisation.Scripting); called members only.
using System;
using System.Globalization;
using System.Text;
using WelmeLio.Core.Text.Serialisation.Scripting.Interfaces;

namespace WelmeLio.Core.Text.Serialisation.Scripting
{
    /// <summary>
    /// Fills templates: each token is replaced by the resolver's value (the default when it has
    /// none), passed through PostProcessor when set (such as URL encoding).
    /// </summary>
    public class TokenProcessor
    {
        public TokenProcessor(ITokenParser parser, ITokenResolver resolver)
        {
            Parser = parser;
            Resolver = resolver;
        }

        public ITokenParser Parser { get; }

        public ITokenResolver Resolver { get; }

        public Func<String, String> PostProcessor { get; set; }

        public String ResolveStringTokens(String template, String defaultValue)
        {
            StringBuilder result = new StringBuilder();
            foreach (ParsedPart part in Parser.GetStringParts(template))
            {
                if (part.PartType == ParsedPart.Type.Text)
                {
                    result.Append(part.Content);
                    continue;
                }
                Object value = Resolver.ResolveTokenValue(part.Content);
                String text = value == null ? defaultValue : Convert.ToString(value, CultureInfo.InvariantCulture);
                result.Append(PostProcessor == null || text == null ? text : PostProcessor(text));
            }
            return result.ToString();
        }
    }
}
