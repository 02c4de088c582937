// Plain stand-in for the AvalonEdit text document (ICSharpCode.AvalonEdit.Document); called members only.
using System;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>The text an editor shows.</summary>
    public class TextDocument
    {
        private string _text = string.Empty;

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
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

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
    }
}
