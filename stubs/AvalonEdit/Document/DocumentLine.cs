// Plain stand-in for the AvalonEdit document line (ICSharpCode.AvalonEdit.Document); called members only.
namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>One line of a document: its number (1-based), start offset and length (without the line break).</summary>
    public class DocumentLine
    {
        public DocumentLine(int lineNumber, int offset, int length)
        {
            LineNumber = lineNumber;
            Offset = offset;
            Length = length;
        }

        public int LineNumber { get; }

        public int Offset { get; }

        public int Length { get; }
    }
}
