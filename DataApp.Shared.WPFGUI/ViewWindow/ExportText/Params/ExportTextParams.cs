using System;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.WPFGUI.ViewWindow.ExportText.Params
{
    /// <summary>
    /// What an export of text writes: the caller gives the columns, the proposed scope and the
    /// source of the rows for a scope; the export window fills in the format and the file (none
    /// for the clipboard).
    /// </summary>
    public class ExportTextParams
    {
        /// <summary>The culture of the values exported.</summary>
        public string CultureCode { get; set; }

        /// <summary>The columns of the document exported.</summary>
        public IColumnCollection SourceColumns { get; set; }

        /// <summary>The whole document, or the selection only.</summary>
        public WindowExportTextModel.ExportScope DocumentScope { get; set; }

        /// <summary>A file or the clipboard; null lets the user choose (a file at first).</summary>
        public WindowExportTextModel.ExportTargetType? ExportTarget { get; set; }

        /// <summary>The rows exported for a scope: true for the whole document.</summary>
        public Func<bool, IReportSource> SourceCallback { get; set; }

        /// <summary>The format the text is written in.</summary>
        public IConfiguration Configuration { get; set; }

        /// <summary>The file written; null when the text goes to the clipboard.</summary>
        public string TargetPath { get; set; }
    }
}
