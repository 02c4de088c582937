/*
 * Result of a range summary. The text statistics are filled for every completed run, while the
 * number fields stay null until at least one cell parses as a number. Each average is the total
 * divided by its matching count.
 */
namespace DataEdit.Engine.AsyncOperations.DocumentAnalyser.Actions.Model
{
    public class RangeSummary
    {
        public decimal CellCountText { get; set; }

        public decimal TextLengthTotal { get; set; }
        public decimal TextLengthMinimum { get; set; }
        public decimal TextLengthAverage { get; set; }
        public decimal TextLengthMaximum { get; set; }

        public decimal TextCharsTotal { get; set; }
        public decimal TextWordsTotal { get; set; }

        public decimal? CellCountNumber { get; set; }
        public decimal? NumberTotal { get; set; }
        public decimal? NumberMinimum { get; set; }
        public decimal? NumberAverage { get; set; }
        public decimal? NumberMaximum { get; set; }
    }
}
