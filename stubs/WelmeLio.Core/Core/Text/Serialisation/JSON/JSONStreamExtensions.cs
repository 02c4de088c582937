// Replacement for the framework's JSON stream extensions (WelmeLio.Core.Text.Serialisation.JSON); called members only.
using System.IO;

namespace WelmeLio.Core.Text.Serialisation.JSON
{
    /// <summary>Reads an object from, and writes one to, a text stream as JSON (the SerialJSON rules).</summary>
    public static class JSONStreamExtensions
    {
        public static T DecodeFrom<T>(this TextReader textReader)
        {
            return SerialObject.SerialJSON.JSON.DecodeFrom<T>(textReader);
        }

        public static void EncodeTo<T>(this T value, TextWriter textWriter)
        {
            SerialObject.SerialJSON.JSON.EncodeTo(value, textWriter);
        }
    }
}
