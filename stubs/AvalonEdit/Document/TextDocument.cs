// Plain stand-in for the AvalonEdit text document (ICSharpCode.AvalonEdit.Document); called members only.
using System;
using System.Collections.Generic;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>The text an editor shows, with its lines (split at "\r\n", "\n" or "\r").</summary>
    public class TextDocument
    {
        private string _text = string.Empty;
        private List<DocumentLine> _lines;

        public TextDocument()
        {
        }

        public TextDocument(string text)
        {
            _text = text ?? string.Empty;
        }

        public event EventHandler TextChanged;

        public string Text
        {
            get => _text;
            set
            {
                var text = value ?? string.Empty;
                if (text == _text)
                {
                    return;
                }
                _text = text;
                _lines = null;
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public IList<DocumentLine> Lines => _lines ?? (_lines = SplitLines());

        /// <summary>The undo history of edits (its SizeLimit 0 keeps none).</summary>
        public UndoStack UndoStack { get; } = new UndoStack();

        public void Insert(int offset, string text)
        {
            Replace(offset, 0, text);
        }

        public void Replace(int offset, int length, string text)
        {
            offset = Math.Max(0, Math.Min(offset, _text.Length));
            length = Math.Max(0, Math.Min(length, _text.Length - offset));
            Text = _text.Substring(0, offset) + (text ?? string.Empty) + _text.Substring(offset + length);
        }

        /// <summary>The text of the line, without its line break.</summary>
        public string GetText(DocumentLine line)
        {
            return _text.Substring(line.Offset, line.Length);
        }

        private List<DocumentLine> SplitLines()
        {
            var lines = new List<DocumentLine>();
            int start = 0;
            for (int index = 0; index < _text.Length; index++)
            {
                char c = _text[index];
                if (c == '\r' || c == '\n')
                {
                    int delimiter = (c == '\r' && index + 1 < _text.Length && _text[index + 1] == '\n') ? 2 : 1;
                    lines.Add(new DocumentLine(lines.Count + 1, start, index - start));
                    index += delimiter - 1;
                    start = index + 1;
                }
            }
            lines.Add(new DocumentLine(lines.Count + 1, start, _text.Length - start));
            return lines;
        }
    }
}
