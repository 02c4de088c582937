/*
 * Writes delimited text through the text writer shared by TargetTextBase. Open opens that writer
 * and writes the optional skipped lines and the header, WriteRow writes one line per row, and
 * Close hands the success flag to CloseWriter. Each cell passes through CleanCell and then
 * FormatCell, which decides enclosing and escaping from the profile's DelimeterSet.
 */
using System;
using System.Linq;
using System.Text;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
    /// <summary>
    /// Writes delimited text: the source's skipped lines (when kept), the header (when the source
    /// had one), then a line per row. A cell is enclosed when asked to always be, or when it
    /// holds a delimiter or line break; an enclosed close character is doubled, or escaped when
    /// the profile has an escape character.
    /// </summary>
    public class TargetCSV : TargetTextBase
    {
        private readonly CSVTargetInstanceDescriptor _instance;
        private readonly DelimeterSet _tokens;

        public TargetCSV(TargetDescriptorBase descriptor, CSVTargetInstanceDescriptor instance, String groupName, NameValueBagObject valueBag, ILogTarget logTarget)
            : base(descriptor, instance, groupName, valueBag, logTarget)
        {
            _instance = instance;
            // A profile whose Tokens is null falls back to the standard CSV delimiter set.
            _tokens = instance.Tokens ?? DelimeterSet.CreateCSV();
        }

        public override void Open(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema)
        {
            OpenWriter();
            if (_instance.KeepSkippedLines)
            {
                // The value bag carries the lines the source skipped ahead of its header. They are
                // written as they are, without cell formatting, each followed by the output's line
                // break.
                foreach (String line in ValueBag.GetValue("Lines-Skipped", new String[0]))
                {
                    Writer.Write(line);
                    Writer.Write(LineBreakText);
                }
            }
            // When the bag has no "Include-Header" value, the header is written.
            if (ValueBag.GetValue("Include-Header", true))
            {
                WriteLine(destSchema.Select(c => c.Name));
            }
        }

        public override void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema, StageRow dataRow)
        {
            WriteLine(destSchema.Select(c => dataRow[c]));
        }

        public override void Close(ITaskMonitor monitor, Boolean bSuccessful)
        {
            CloseWriter(bSuccessful);
        }

        /// <summary>
        /// Writes the column names as a line, for callers that write their own header (the target
        /// was opened without one).
        /// </summary>
        public void WriteHeader(DataColumnCollection<DataColumn> columns)
        {
            // This goes through the same cell formatting as data rows, so names that contain
            // delimiters are enclosed.
            WriteLine(columns.Select(c => c.Name));
        }

        private void WriteLine(System.Collections.Generic.IEnumerable<String> cells)
        {
            Boolean first = true;
            foreach (String cell in cells)
            {
                // A zero separator means there is none, and the cells are written back to back.
                if (!first && _tokens.FieldSeparate != '\0')
                {
                    Writer.Write(_tokens.FieldSeparate);
                }
                Writer.Write(FormatCell(CleanCell(cell)));
                first = false;
            }
            Writer.Write(LineBreakText);
        }

        private String FormatCell(String value)
        {
            // Enclosing needs an open character. A cell is enclosed when AlwaysSurround is set, or
            // when it holds the separator, the open or close character, or a CR or LF. For
            // example, with ',' and '"', the value a,b is written as "a,b".
            Boolean enclose = _tokens.FieldOpen != '\0' && (_instance.AlwaysSurround || value.IndexOfAny(new[] { _tokens.FieldSeparate, _tokens.FieldOpen, _tokens.FieldClose, '\r', '\n' }) >= 0);
            if (!enclose)
            {
                // When a cell is not enclosed but the profile has an escape character, that
                // character is put before each separator. For example, with '\' as the escape, a,b
                // becomes a\,b.
                return _tokens.EscapeCharacter == '\0' ? value : Escape(value, _tokens.FieldSeparate);
            }
            // Inside an enclosure the close character is doubled when there is no escape
            // character, so say"hi becomes "say""hi". When there is an escape character, the close
            // character is escaped instead.
            String inner = _tokens.EscapeCharacter == '\0'
                ? value.Replace(_tokens.FieldClose.ToString(), new String(_tokens.FieldClose, 2))
                : Escape(value, _tokens.FieldClose);
            return _tokens.FieldOpen + inner + _tokens.FieldClose;
        }

        private String Escape(String value, Char special)
        {
            StringBuilder text = new StringBuilder(value.Length);
            foreach (Char c in value)
            {
                // The escape character is escaped as well, so with '\' as the escape, a\b becomes
                // a\\b and can be read back unambiguously.
                if (c == special || c == _tokens.EscapeCharacter)
                {
                    text.Append(_tokens.EscapeCharacter);
                }
                text.Append(c);
            }
            return text.ToString();
        }
    }
}
