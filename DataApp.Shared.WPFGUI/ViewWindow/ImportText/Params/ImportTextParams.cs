using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.Actions.Model;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Container;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Macro;
using DataApp.Shared.Engine.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.WPFGUI.ViewWindow.ImportText.Params
{
    /// <summary>
    /// What an import of text (a file or the clipboard) brings into a table: the caller gives the
    /// target columns and the format, the import window fills in the source, the column mappings
    /// and, for a join, the key columns and the join options.
    /// </summary>
    public class ImportTextParams
    {
        /// <summary>The culture the target compares values in (for a join).</summary>
        public string CultureCode { get; set; }

        /// <summary>The columns of the target; null when the import makes a new table.</summary>
        public IColumnCollection TargetColumns { get; set; }

        /// <summary>The format the source is read in.</summary>
        public IConfiguration Configuration { get; set; }

        /// <summary>The format the clipboard is read in (the clipboard profile).</summary>
        public IConfiguration ClipboardConfiguration { get; set; }

        /// <summary>The options the clipboard is read with.</summary>
        public ExchangeOptionsCSV ClipboardOptions { get; set; }

        /// <summary>Where the text comes from; null lets the user choose.</summary>
        public WindowImportTextModel.ImportSource? ImportSource { get; set; }

        /// <summary>True when the import joins the rows to the target by key columns.</summary>
        public bool JoinSource { get; set; }

        public bool? MatchCase { get; set; }

        public bool? IgnoreSymbols { get; set; }

        public bool? OverWrite { get; set; }

        /// <summary>The file read when the source is a file.</summary>
        public string FileName { get; set; }

        /// <summary>The text read when the source is the clipboard.</summary>
        public string SourceText { get; set; }

        /// <summary>For each source column, the index of the target column it fills (null: none).</summary>
        public int?[] SourceMappings { get; set; } = new int?[0];

        /// <summary>The key columns of a join.</summary>
        public List<KeyMap> KeyMappings { get; } = new List<KeyMap>();

        /// <summary>
        /// The adapter that reads the chosen source in the configured format.
        /// </summary>
        public IAdapter CreateAdaptor()
        {
            IConfiguration configuration = Configuration ?? new ConfigurationCSV();
            if (ImportSource == WindowImportTextModel.ImportSource.Clipboard)
            {
                // Read as New from Clipboard reads, the separator detected where the options ask.
                ExchangeOptionsCSV options = ClipboardOptions ?? ExchangeOptionsCSV.Default();
                IConfiguration clipboard = (ClipboardConfiguration ?? configuration).DetectPasteSeparator(SourceText ?? string.Empty, options);

                return AdapterMacros.CreateAdaptor(clipboard, options, new BufferContainer(SourceText ?? string.Empty));
            }

            return AdapterMacros.CreateCSVFileAdaptor(FileName, configuration, ExchangeOptionsCSV.Default());
        }

        /// <summary>
        /// For each source column, the target column it fills; a copy of the mappings chosen.
        /// </summary>
        public int?[] MakeSourceToDestMappings()
        {
            return SourceMappings.ToArray();
        }

        /// <summary>
        /// For each target column, the source column that fills it (null: none).
        /// </summary>
        public int?[] MakeDestToSourceMappings()
        {
            int count = TargetColumns?.Count ?? SourceMappings.Where(index => index.HasValue).Select(index => index.Value + 1).DefaultIfEmpty(0).Max();
            var result = new int?[count];
            for (int sourceIndex = 0; sourceIndex < SourceMappings.Length; sourceIndex++)
            {
                if (SourceMappings[sourceIndex] is int targetIndex && targetIndex < count)
                {
                    result[targetIndex] = sourceIndex;
                }
            }

            return result;
        }

        /// <summary>The key columns of a join.</summary>
        public KeyMap[] MakeKeyMapping()
        {
            return KeyMappings.ToArray();
        }
    }
}
