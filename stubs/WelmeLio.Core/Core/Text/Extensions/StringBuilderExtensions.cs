// Replacement for the framework's StringBuilder helpers (WelmeLio.Core.Text.Extensions); called members only.
using System.Collections.Generic;
using System.Text;

namespace WelmeLio.Core.Text.Extensions
{
    public static class StringBuilderExtensions
    {
        /// <summary>Appends the values with the separator between them.</summary>
        public static StringBuilder Append(this StringBuilder builder, IEnumerable<string> values, string separator)
        {
            bool first = true;
            foreach (string value in values)
            {
                if (!first)
                {
                    builder.Append(separator);
                }
                builder.Append(value);
                first = false;
            }
            return builder;
        }

        /// <summary>Appends the value, after the separator when the builder already holds text.</summary>
        public static StringBuilder Append(this StringBuilder builder, string value, string separator)
        {
            if (builder.Length > 0)
            {
                builder.Append(separator);
            }
            return builder.Append(value);
        }
    }
}
