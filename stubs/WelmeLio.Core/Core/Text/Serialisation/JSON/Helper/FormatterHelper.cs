// Replacement for the framework's JSON text helper (WelmeLio.Core.Text.Serialisation.JSON.Helper); called members only.
using System.Text.Encodings.Web;
using System.Text.Json;

namespace WelmeLio.Core.Text.Serialisation.JSON.Helper
{
    public static class FormatterHelper
    {
        /// <summary>The text escaped for use inside a JSON string (without the quotes).</summary>
        public static string EncodeJSONString(string text)
        {
            if (text == null)
            {
                return string.Empty;
            }
            string quoted = JsonSerializer.Serialize(text, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
            return quoted.Substring(1, quoted.Length - 2);
        }
    }
}
