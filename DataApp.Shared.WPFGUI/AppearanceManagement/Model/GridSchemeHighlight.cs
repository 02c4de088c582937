using System.Windows.Media;

namespace DataApp.Shared.WPFGUI.AppearanceManagement.Model
{
    /// <summary>
    /// The colours the editor's grids use to highlight cells: found and changed cells, muted
    /// (context) cells, multi-line text and the header of a derived view.
    /// </summary>
    public class GridSchemeHighlight
    {
        #region Properties

        /// <summary>Background of a cell that matches (search, filter).</summary>
        public Color HighlightColor { get; set; }

        /// <summary>Background of a cell that a pending change will alter.</summary>
        public Color HighlightColorChange { get; set; }

        /// <summary>Background of a cell inside the scope of an operation that it leaves unchanged.</summary>
        public Color HighlightColorMuted { get; set; }

        /// <summary>Text colour of cells and headers that hold more than one line.</summary>
        public Color MultilineTextColor { get; set; }

        /// <summary>Text colour of cells shown for context only.</summary>
        public Color TextColorMuted { get; set; }

        /// <summary>Background of the header of a derived (filter, construct...) view.</summary>
        public Color ViewHeaderColor { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the scheme for a light or a dark theme (light when not given).
        /// </summary>
        public static GridSchemeHighlight CreateSchema(bool darkMode = false)
        {
            if (darkMode)
            {
                return new GridSchemeHighlight
                {
                    HighlightColor = Color.FromRgb(0x80, 0x6A, 0x00),
                    HighlightColorChange = Color.FromRgb(0x1F, 0x5E, 0x2A),
                    HighlightColorMuted = Color.FromRgb(0x3A, 0x3A, 0x3A),
                    MultilineTextColor = Color.FromRgb(0x7F, 0xB2, 0xFF),
                    TextColorMuted = Color.FromRgb(0x90, 0x90, 0x90),
                    ViewHeaderColor = Color.FromRgb(0x2E, 0x3B, 0x4E),
                };
            }

            return new GridSchemeHighlight
            {
                HighlightColor = Color.FromRgb(0xFF, 0xF1, 0x76),
                HighlightColorChange = Color.FromRgb(0xC8, 0xE6, 0xC9),
                HighlightColorMuted = Color.FromRgb(0xEE, 0xEE, 0xEE),
                MultilineTextColor = Color.FromRgb(0x15, 0x65, 0xC0),
                TextColorMuted = Color.FromRgb(0x75, 0x75, 0x75),
                ViewHeaderColor = Color.FromRgb(0xDC, 0xE8, 0xF5),
            };
        }

        #endregion
    }
}
