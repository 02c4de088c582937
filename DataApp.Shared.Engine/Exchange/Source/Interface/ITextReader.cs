using System;
using System.IO;
using System.Text;

namespace DataApp.Shared.Engine.Exchange.Source.Interface
{
    /// <summary>An open text item with the encoding it was found to have.</summary>
    public interface ITextReader : IDisposable
    {
        TextReader Reader { get; }

        Encoding EncodingDocument { get; }
    }
}
