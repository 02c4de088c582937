/*
 * AvalonEdit colorizer that paints the background of every regex match on each line it is asked to
 * draw, using a brush taken from the application resources.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSub.Effects
    {
    public class SearchHighlightTransform : DocumentColorizingTransformer
        {
		#region Members

		private readonly Regex  _matchExpression;
        private readonly Brush  _brushHighlight;

		#endregion // Members
        
        #region Constructors
        
        public SearchHighlightTransform( Regex  matchExpression )
            {
            _matchExpression     = matchExpression;
            // FindResource throws when the key is missing, and a resource that is not a Brush
            // yields null.
            _brushHighlight      = Application.Current.FindResource( "DataEdit.Brushes.Text.Highlight" ) as Brush;
        }
        
        #endregion		// Constructors
        
		#region Methods
		#region Event Handlers

		protected override void ColorizeLine(DocumentLine line)
            {
            string lineText = CurrentContext.Document.GetText(line);

            if( string.IsNullOrEmpty( lineText ) )
                return;

            foreach( Match m in _matchExpression.Matches(lineText))
                {
                // Zero-length matches would cover no characters, so they are skipped.
                if (m.Length > 0)
                    {
                    // Match positions are relative to the line text, so the line's document offset
                    // is added; a match at index 4 on a line starting at offset 120 begins at 124.
                    ChangeLinePart(line.Offset + m.Index, line.Offset + m.Index + m.Length, element =>
                        {
                        element.TextRunProperties.SetBackgroundBrush(_brushHighlight);
                        });
                    }
                }
            }

        #endregion // Event Handlers
        #endregion // Methods
        }
    }
