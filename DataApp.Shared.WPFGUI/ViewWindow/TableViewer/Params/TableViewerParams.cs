using System;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Params
{
    /// <summary>
    /// The table a table viewer window shows (a copy the window owns), the format its rows are
    /// copied in, and the function that saves it.
    /// </summary>
    public class TableViewerParams
    {
        public string TableName { get; set; }

        public IReportSource DataSource { get; set; }

        /// <summary>The format the rows are copied to the clipboard in.</summary>
        public IConfiguration Configuration { get; set; }

        /// <summary>The file of the program's keyboard gestures.</summary>
        public string GesturesPath { get; set; }

        /// <summary>Saves the table; true when it was saved.</summary>
        public Func<IReportSource, bool> SaveFunction { get; set; }
    }
}
