using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.Architecture.Interface;

namespace DataApp.Shared.Engine.ActionsEdit
{
    // Inside the namespace, so that Monitor<,> names the worker monitor.
    using WelmeLio.Core.Architecture.AsyncWorker;

    public class DetectDelimitersParams
    {
        /// <summary>The delimited text to read; its configuration is the starting point.</summary>
        public IAdapter Source { get; set; }
    }

    public class DetectDelimitersResult
    {
        /// <summary>The source's configuration with the separator found (unchanged when none fits better).</summary>
        public IConfiguration Configuration { get; set; }
    }

    /// <summary>
    /// Finds the field separator of delimited text: each candidate reads the first rows, and the
    /// one that splits them into the same number of fields (more than one) most often wins; the
    /// configured separator stays on a tie.
    /// </summary>
    public class DetectDelimitersAction : IAsynAction<DetectDelimitersParams, DetectDelimitersResult>
    {
        private const int SAMPLE_ROWS = 50;
        private static readonly char[] Candidates = { ',', ';', '\t', '|' };

        public void Initialise(Monitor<DetectDelimitersParams, DetectDelimitersResult> monitor)
        {
        }

        public void Execute(Monitor<DetectDelimitersParams, DetectDelimitersResult> monitor)
        {
            monitor.SetMessageTemplate("Detecting delimiters");
            IAdapter adapter = monitor.Parameter.Source;
            if (adapter.Configuration is ConfigurationCSV configuration)
            {
                char configured = configuration.Delimeters.FieldSeparate;
                char best = configured;
                int bestScore = Score(adapter, configuration, configured);
                foreach (char candidate in Candidates.Where(c => c != configured))
                {
                    int score = Score(adapter, configuration, candidate);
                    if (score > bestScore)
                    {
                        best = candidate;
                        bestScore = score;
                    }
                }
                configuration.Delimeters.FieldSeparate = best;
            }

            monitor.Result = new DetectDelimitersResult() { Configuration = adapter.Configuration };
            monitor.SetMessageTemplate("Detected");
        }

        public void Abandon()
        {
        }

        /// <summary>
        /// The number of sample rows that have the most common field count, when that count is
        /// above one; else 0.
        /// </summary>
        private static int Score(IAdapter adapter, ConfigurationCSV configuration, char separator)
        {
            configuration.Delimeters.FieldSeparate = separator;
            var counts = new List<int>();
            using (ISource source = adapter.CreateSource())
            {
                source.OpenSchema();
                List<string> fields;
                while (counts.Count < SAMPLE_ROWS && (fields = source.FetchRowText()) != null)
                {
                    counts.Add(fields.Count);
                }
            }

            var common = counts.GroupBy(count => count).OrderByDescending(group => group.Count()).FirstOrDefault();
            return common == null || common.Key < 2 ? 0 : common.Count();
        }
    }
}
