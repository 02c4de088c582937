using System.Collections.Generic;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Helper;
using static WelmeLio.Core.Text.Helper.TextFile.TextFileEncoding;

namespace DataApp.Shared.WPFGUI.Helper
{
    /// <summary>
    /// The entries of the drop-down lists the programs share.
    /// </summary>
    public static class DropDownLists
    {
        /// <summary>
        /// The text encodings to choose from; with includeCustom the list ends with the choice of a
        /// specific code page (which the caller then asks for by name).
        /// </summary>
        public static IEnumerable<ListEntry<EncodingSupported>> GetTextFileEncoding(bool includeCustom)
        {
            yield return new ListEntry<EncodingSupported>("UTF-8", EncodingSupported.UTF8);
            yield return new ListEntry<EncodingSupported>("UTF-8 with BOM", EncodingSupported.UTF8BOM);
            yield return new ListEntry<EncodingSupported>("UTF-8 without BOM", EncodingSupported.UTF8_NoBOM);
            yield return new ListEntry<EncodingSupported>("UTF-16 Little Endian", EncodingSupported.UTF16LE);
            yield return new ListEntry<EncodingSupported>("UTF-16 Big Endian", EncodingSupported.UTF16BE);
            yield return new ListEntry<EncodingSupported>("ASCII", EncodingSupported.ASCII);
            yield return new ListEntry<EncodingSupported>("System Default", EncodingSupported.System);
            if (includeCustom)
            {
                yield return new ListEntry<EncodingSupported>("Specific Code Page", EncodingSupported.Custom);
            }
        }

        /// <summary>
        /// The line breaks to choose from.
        /// </summary>
        public static IEnumerable<ListEntry<LineBreak.Format>> GetLineSeperators()
        {
            yield return new ListEntry<LineBreak.Format>("Carriage Return/New Line", LineBreak.Format.CRLF);
            yield return new ListEntry<LineBreak.Format>("New Line", LineBreak.Format.LF);
            yield return new ListEntry<LineBreak.Format>("Carriage Return", LineBreak.Format.CR);
        }
    }
}
