// Replacement for the framework's expression templates (WelmeLio.Core.Expression.Helper); called members only.
using System;
using System.Collections.Generic;

namespace WelmeLio.Core.Expression.Helper
{
    /// <summary>
    /// The text an expression editor inserts for a function of the expression language (the
    /// NCalc functions ExtendedExpression evaluates), with a placeholder for each argument.
    /// </summary>
    public static class ExpressionTemplate
    {
        private static readonly Dictionary<String, String> s_templates = new Dictionary<String, String>(StringComparer.OrdinalIgnoreCase)
        {
            { "Abs", "Abs(value)" },
            { "Acos", "Acos(value)" },
            { "Asin", "Asin(value)" },
            { "Atan", "Atan(value)" },
            { "Ceiling", "Ceiling(value)" },
            { "Cos", "Cos(value)" },
            { "Exp", "Exp(value)" },
            { "Floor", "Floor(value)" },
            { "IEEERemainder", "IEEERemainder(value, divisor)" },
            { "Log", "Log(value, base)" },
            { "Log10", "Log10(value)" },
            { "Max", "Max(value1, value2)" },
            { "Min", "Min(value1, value2)" },
            { "Pow", "Pow(value, power)" },
            { "Round", "Round(value, digits)" },
            { "Sign", "Sign(value)" },
            { "Sin", "Sin(value)" },
            { "Sqrt", "Sqrt(value)" },
            { "Tan", "Tan(value)" },
            { "Truncate", "Truncate(value)" },
            { "if", "if(condition, whenTrue, whenFalse)" },
            { "in", "in(value, item1, item2)" }
        };

        /// <summary>The template of the named function, or null for a name the language does not have.</summary>
        public static String GetTemplate(String name)
        {
            return name != null && s_templates.TryGetValue(name, out String template) ? template : null;
        }
    }
}
