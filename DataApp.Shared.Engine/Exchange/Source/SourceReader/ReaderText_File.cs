using System;
using System.IO;
using WelmeLio.Core.Text.Helper.TextFile;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace DataApp.Shared.Engine.Exchange.Source.SourceReader
{
    /// <summary>
    /// A text file read in the encoding the value bag asks for ("Required-Encoding"; none: its
    /// byte order mark, else UTF-8).
    /// </summary>
    public class ReaderText_File : ReaderText_Stream
    {
        public ReaderText_File(String fileName, NameValueBagObject valueBag)
            : base(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read),
                   valueBag.GetValue<TextFileEncoding.EncodingSupported?>("Required-Encoding", null))
        {
        }
    }
}
