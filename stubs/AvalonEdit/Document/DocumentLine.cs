// Plain stand-in for the AvalonEdit document line (ICSharpCode.AvalonEdit.Document); called members only.
namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>One line of a document: its start offset and length (without the line break).</summary>
    public class DocumentLine
    {
        public DocumentLine(int offset, int length)
        {
            Offset = offset;
            Length = length;
        }

        public int Offset { get; }

        public int Length { get; }
    }
}
