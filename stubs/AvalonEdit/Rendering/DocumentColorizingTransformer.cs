// Plain stand-in for the AvalonEdit line colorizer (ICSharpCode.AvalonEdit.Rendering); called members only.
using System;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Rendering
{
    /// <summary>What a colorizer works on: the document being drawn.</summary>
    public interface ITextRunConstructionContext
    {
        TextDocument Document { get; }
    }

    /// <summary>The drawing properties of a run of text.</summary>
    public class VisualLineElementTextRunProperties
    {
        public Brush BackgroundBrush { get; private set; }

        public void SetBackgroundBrush(Brush brush)
        {
            BackgroundBrush = brush;
        }
    }

    /// <summary>A run of a line's text, from RelativeOffset (in the document) for Length characters.</summary>
    public class VisualLineElement
    {
        public VisualLineElement(int offset, int length)
        {
            Offset = offset;
            Length = length;
        }

        public int Offset { get; }

        public int Length { get; }

        public VisualLineElementTextRunProperties TextRunProperties { get; } = new VisualLineElementTextRunProperties();
    }

    /// <summary>
    /// Colours parts of each line: ColorizeLine is called per line and calls ChangeLinePart for
    /// the ranges to change. The stand-in editor draws plain text, so the changed parts are not drawn.
    /// </summary>
    public abstract class DocumentColorizingTransformer
    {
        private sealed class Context : ITextRunConstructionContext
        {
            public TextDocument Document { get; set; }
        }

        private readonly Context _context = new Context();

        protected ITextRunConstructionContext CurrentContext => _context;

        protected abstract void ColorizeLine(DocumentLine line);

        protected void ChangeLinePart(int startOffset, int endOffset, Action<VisualLineElement> action)
        {
            action(new VisualLineElement(startOffset, endOffset - startOffset));
        }
    }
}
