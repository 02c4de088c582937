/*
 * Counts produced by the document check. CellCountFilled is derived: 10 cells with 4 empty gives
 * 6.
 */
namespace DataEdit.Engine.AsyncOperations.DocumentAnalyser.Actions.Model
{
    public class DocumentSummary
    {
        public ulong CellCount { get; set; }
        public ulong CellCountFilled => this.CellCount - this.CellCountEmpty;
        public ulong CellCountEmpty { get; set; }
        public ulong CellCountDelimiters { get; set; }
    }
}
