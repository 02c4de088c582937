using System;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Params
{
    /// <summary>
    /// The table a table editor window edits (a copy the caller owns), the format its text is read
    /// in, and the function that takes the edited table back.
    /// </summary>
    public class TableEditorParams
    {
        public string TableName { get; set; }

        public Table DataSource { get; set; }

        public IConfiguration Configuration { get; set; }

        /// <summary>Takes the edited table; true when it was accepted (the window then closes).</summary>
        public Func<IReportSource, bool> SaveFunction { get; set; }
    }
}
