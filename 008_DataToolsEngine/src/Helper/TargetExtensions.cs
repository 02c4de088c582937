/*
 * Chooses the text encoding for a delimited output profile.
 */
using DataTools.Engine.Operation.Executor.Shared;
using System.Text;
using WelmeLio.Core.Text.Helper.TextFile;

namespace DataTools.Engine.Helper
{
    public static class TargetExtensions
    {
        /// <summary>
        /// Tries three choices in order: the source encoding when UseSourceEncoding is set and one
        /// is given, then the named encoding when the profile asks for a system encoding, then
        /// UTF-8 from TextFileEncoding. An unknown name makes GetEncoding throw; the empty catch
        /// turns that into the UTF-8 fallback.
        /// </summary>
        public static Encoding CreateEncoding(this DelimetersOutput profileDescriptor, Encoding sourceEncoding)
        {
            Encoding encoding = null;
            if (profileDescriptor.UseSourceEncoding && sourceEncoding != null)
                encoding = sourceEncoding;

            if (encoding == null && profileDescriptor.Encoding == TextFileEncoding.EncodingSupported.System && !string.IsNullOrWhiteSpace(profileDescriptor.EncodingSpecific))
            {
                try
                {
                    encoding = Encoding.GetEncoding(profileDescriptor.EncodingSpecific);
                }
                catch
                {
                }
            }

            if (encoding == null)
                encoding = TextFileEncoding.CreateEncoding(TextFileEncoding.EncodingSupported.UTF8, true);

            return encoding;
        }
    }
}
