using System;
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataApp.Shared.Engine.ExchangeEdit.Interface
{
    /// <summary>
    /// Reads a table: the schema first, then one row of text fields per call until null.
    /// </summary>
    public interface ISource : IDisposable
    {
        /// <summary>Size of the source in bytes; 0 when unknown.</summary>
        long Size { get; }

        /// <summary>Bytes read so far.</summary>
        long Position { get; }

        ColumnCollection OpenSchema();

        List<string> FetchRowText();
    }
}
