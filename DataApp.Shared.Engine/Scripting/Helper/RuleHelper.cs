using System;
using System.Net;
using System.Security;
using DataApp.Shared.Engine.Scripting.Constant;
using WelmeLio.Core.Text.Serialisation.JSON.Helper;

namespace DataApp.Shared.Engine.Scripting.Helper
{
    public static class RuleHelper
    {
        /// <summary>How a value is written into a template of the dialect (a page template writes it as it is).</summary>
        public static Func<String, String> CreateDialect(ScriptDialect dialect)
        {
            switch (dialect)
            {
                case ScriptDialect.HTML:
                    return WebUtility.HtmlEncode;
                case ScriptDialect.XML:
                    return SecurityElement.Escape;
                case ScriptDialect.JSON:
                    return FormatterHelper.EncodeJSONString;
                case ScriptDialect.CSV:
                    return value => value == null ? null : "\"" + value.Replace("\"", "\"\"") + "\"";
                default:
                    return value => value;
            }
        }
    }
}
