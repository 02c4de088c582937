/*
 * Reads a text source line by line into one string for preview, capped at a requested line count.
 * Execute opens the descriptor's reader and feeds it to a line parser whose maximum cell size
 * comes from GetMaxCellSize. Each non-null line is appended with a newline, and the text is
 * published through monitor.Result.
 */
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Text.Parsing.Constant;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Direct;
using System.Text;

namespace DataStream.Engine.Actions.Preview
{
    public class LoadSourceTextParams
    {
        public ISourceDescriptorText? Source { get; set; }
        public int LineCount { get; set; }
    }

    public class LoadSourceTextResult
    {
        public string? Result { get; set; }
    }

    public class LoadSourceTextAction : IAsynAction<LoadSourceTextParams, LoadSourceTextResult>
    {
        public LoadSourceTextAction()
        {
        }

        public void Initialise(Monitor<LoadSourceTextParams, LoadSourceTextResult> monitor)
        {
        }

        public void Execute(Monitor<LoadSourceTextParams, LoadSourceTextResult> monitor)
        {
            var sb = new StringBuilder();
            var count = 0;
            monitor.SetMessageTemplate(nameof(Strings.Processing));
            using (var textReader = monitor.Parameter.Source.CreateReader())
            {
                // The parser yields one cell per line, each bounded by the size GetMaxCellSize
                // returns for this descriptor.
                var parser = new CellParserLine(GetMaxCellSize(monitor.Parameter.Source)).ProcessCells(textReader.Reader);
                foreach (var cell in parser)
                {
                    if (cell is not null)
                    {
                        sb.AppendLine(cell);
                        // Null cells are skipped and not counted. A LineCount of zero or less
                        // never matches, so the whole source is read; with LineCount 3 the loop
                        // stops after the third appended line.
                        if (++count == monitor.Parameter.LineCount &&
                            monitor.Parameter.LineCount > 0)
                        {
                            break;
                        }
                    }
                }
            }

            monitor.Result = new LoadSourceTextResult()
            {
                Result = sb.ToString()
            };
            monitor.SetMessageTemplate(nameof(Strings.Processed));
        }

        public void Abandon()
        {
        }

        private int GetMaxCellSize(ISourceDescriptor sourceDescriptor)
        {
            // Only CSV descriptors carry their own cell size limit, which is converted to
            // characters; every other descriptor gets the fixed default below.
            if (sourceDescriptor is CSVSourceDescriptor csv)
            {
                return ParserConstants.ToMaxCellSizeChars(csv.Instance.MaxCellSize);
            }
            else
            {
                return 131072;
            }
        }
    }
}
