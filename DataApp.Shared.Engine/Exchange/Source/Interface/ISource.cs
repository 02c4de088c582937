using System;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace DataApp.Shared.Engine.Exchange.Source.Interface
{
    /// <summary>
    /// An open reader of records: OpenSchema first (it opens the item and reads the columns),
    /// then FetchRow until it gives false.
    /// </summary>
    public interface ISource : IDisposable
    {
        /// <summary>What the source found out that its targets may use ("Text-Encoding", "Include-Header"...).</summary>
        NameValueBagObject ValueBag { get; }

        StageColumns OpenSchema();

        Boolean FetchRow(SourceData rowData);
    }
}
