using System.Collections.Generic;
using System.Linq;

using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Container;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Macro;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.Engine.Helper
{
    /// <summary>
    /// Turns tables and cell blocks into clipboard text (CSV, HTML, Markdown) and clipboard text
    /// back into a cell block.
    /// </summary>
    public static class ConfigurationExtensions
    {
        /// <summary>Tab-separated text without a header line, as spreadsheets copy cells.</summary>
        public static IConfiguration CreateDefault_CopyCSV()
        {
            ConfigurationCSV configuration = new ConfigurationCSV() { HasHeader = false };
            configuration.Delimeters.FieldSeparate = '\t';
            return configuration;
        }

        /// <summary>Pasted text is read as tab-separated text without a header line.</summary>
        public static IConfiguration CreateDefault_PasteCSV()
        {
            return CreateDefault_CopyCSV();
        }

        /// <summary>A copy of the configuration for reading pasted text: no header line, no compression.</summary>
        public static IConfiguration AdaptForPaste(this IConfiguration configuration)
        {
            IConfiguration paste = (IConfiguration)configuration.Clone();
            paste.HasHeader = false;
            if (paste is ConfigurationCSV configurationCSV)
            {
                configurationCSV.Compressed = false;
            }
            return paste;
        }

        /// <summary>
        /// The configuration for reading pasted text. With auto-detection on, the separator is the one
        /// of tab, comma or semicolon found most often in the first line.
        /// </summary>
        public static ConfigurationCSV DetectPasteSeparator(this IConfiguration configuration, string text, ExchangeOptionsCSV options)
        {
            ConfigurationCSV configurationCSV = (configuration as ConfigurationCSV) ?? (ConfigurationCSV)CreateDefault_PasteCSV();
            if (options != null && options.AutoDetectEnabled)
            {
                configurationCSV = (ConfigurationCSV)configurationCSV.Clone();
                string firstLine = text.Split('\n')[0];
                char[] candidates = new[] { '\t', ',', ';' };
                char best = candidates.OrderByDescending(c => firstLine.Count(x => x == c)).First();
                if (firstLine.IndexOf(best) >= 0)
                {
                    configurationCSV.Delimeters.FieldSeparate = best;
                }
            }
            return configurationCSV;
        }

        /// <summary>Reads pasted text into a cell block, its separator found as DetectPasteSeparator finds it.</summary>
        public static CellBlock ToCellBlock(this string text, ExchangeOptionsCSV options, IConfiguration configuration)
        {
            ConfigurationCSV configurationCSV = configuration.DetectPasteSeparator(text, options);

            CellBlock block = new CellBlock();
            using (ISource source = AdapterMacros.CreateAdaptor(configurationCSV, options, new BufferContainer(text)).CreateSource())
            {
                foreach (Column column in source.OpenSchema())
                {
                    block.AddColumn(column.Name);
                }
                List<string> fields;
                while ((fields = source.FetchRowText()) != null)
                {
                    while (block.Columns.Count < fields.Count)
                    {
                        block.AddColumn("Column" + (block.Columns.Count + 1));
                    }
                    block.AddRow(fields);
                }
            }
            return block.CellCount == 0 ? null : block;
        }

        /// <summary>The block as text in the configured format.</summary>
        public static string ToText(this CellBlock block, IConfiguration configuration)
        {
            return Compile(block, configuration);
        }

        public static string CompileHTMLData(this IReportSource source, ConfigurationHTML configuration)
        {
            return Compile(source, configuration);
        }

        public static string CompileMarkdownData(this IReportSource source, ConfigurationMarkdown configuration)
        {
            return Compile(source, configuration);
        }

        private static string Compile(ICellSource source, IConfiguration configuration)
        {
            return Compile(new SourceReport(source), configuration);
        }

        private static string Compile(IReportSource source, IConfiguration configuration)
        {
            BufferContainer buffer = new BufferContainer();
            ITarget target = AdapterMacros.CreateAdaptor(configuration, null, buffer).CreateTarget();
            target.Open(source.Columns);
            for (int row = 0; row < source.Rows.Count; row++)
            {
                target.WriteRow(source.Columns, source.Rows[row]);
            }
            target.Close(source.Columns, true);
            return buffer.BufferText;
        }

        private class SourceReport : IReportSource
        {
            private readonly ICellSource _source;

            public SourceReport(ICellSource source)
            {
                _source = source;
            }

            public ColumnCollection Columns => _source.Columns;

            public RowCollection Rows => _source.Rows;
        }
    }
}
