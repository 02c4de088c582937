/*
 * Holds the inputs that GraphCalculateAction reads and the list of graph records it produces.
 */
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.SummaryFrame.Constant;
using DataEdit.Engine.SummaryFrame.Model;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System.Collections.Generic;
using System.Globalization;

namespace DataEdit.Engine.Actions.AsyncView
{
    /// <summary>
    /// Parameters class
    /// </summary>
    public class GraphCalculateParams
    {
        public View Source { get; set; }

        public GraphType GraphType { get; set; }

        public Column ColumnGroupBy { get; set; }

        public TextType TypeGroupBy { get; set; }

        public BandDateTime? BandGroupDate { get; set; }

        /// <summary>
        /// Banding happens only when this is at least 1 and the graph is not a plot.
        /// </summary>
        public decimal? BandGroupNumeric { get; set; }

        public Column ColumnSumarise { get; set; }

        public TextType TypeSumarise { get; set; }

        /// <summary>
        /// Ranks the pie slices and decides which groups keep their own entry when trimming.
        /// </summary>
        public SummaryCalculation SummaryCalculation { get; set; }

        /// <summary>
        /// Null means the current culture is used.
        /// </summary>
        public CultureInfo Region { get; set; }
    }

    /// <summary>
    /// Results class
    /// </summary>
    public class GraphCalculateResult
    {
        public List<GraphRecord> Data { get; set; }
    }
}
