/*
 * Reads a text source line by line into one string for preview. It stops at the end of the text,
 * when the monitor stops running, or after LineCount lines. Each line is appended with the
 * platform newline, so the source's own line endings are not carried over.
 */
using System.Text;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;

namespace DataApp.Shared.Engine.Actions.Preview
{
    public class LoadSourceTextParams
    {
        public ISourceDescriptorText? Source { get; set; }

        /// <summary>
        /// A value of zero or less means every line is read.
        /// </summary>
        public int LineCount { get; set; }
    }

    public class LoadSourceTextResult
    {
        public string? Result { get; set; }
    }

    /// <summary>
    /// Reads the first lines of a text source, as they stand in the file, for preview.
    /// </summary>
    public class LoadSourceTextAction : IAsynAction<LoadSourceTextParams, LoadSourceTextResult>
    {
        public void Initialise(Monitor<LoadSourceTextParams, LoadSourceTextResult> monitor)
        {
        }

        public void Execute(Monitor<LoadSourceTextParams, LoadSourceTextResult> monitor)
        {
            StringBuilder text = new StringBuilder();
            int count = 0;
            monitor.SetMessageTemplate("Processing");

            // Source must be set before Execute runs; the reader is disposed when reading ends,
            // also after the break.
            using (ITextReader textReader = monitor.Parameter.Source!.CreateReader())
            {
                string? line;
                // Running is checked before each read, so a stop takes effect without reading one
                // more line.
                while (monitor.Running && (line = textReader.Reader.ReadLine()) != null)
                {
                    text.AppendLine(line);
                    // With a LineCount of 2, the loop breaks after the second line. A LineCount of
                    // zero or less never matches, so every line is read.
                    if (++count == monitor.Parameter.LineCount && monitor.Parameter.LineCount > 0)
                    {
                        break;
                    }
                }
            }

            // The result is set also when the run stopped early, and then holds the lines read so
            // far.
            monitor.Result = new LoadSourceTextResult()
            {
                Result = text.ToString()
            };
            monitor.SetMessageTemplate("Processed");
        }

        public void Abandon()
        {
        }
    }
}
