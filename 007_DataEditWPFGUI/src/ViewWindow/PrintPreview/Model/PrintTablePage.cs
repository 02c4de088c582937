using System.Globalization;
using System.Windows;
using System.Windows.Media;
using DataEdit.WPFGUI.ViewWindow.PrintPreview.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.WPFGUI.ViewWindow.PrintPreview.Model
{
    /// <summary>
    /// One printed page of the view: a block of its rows and columns, drawn as a grid under a
    /// header with the document name and the page number. Sizes are in printer units (hundredths
    /// of an inch); the drawing is in device independent pixels.
    /// </summary>
    public class PrintTablePage
    {
        private const double PixelsPerPrinterUnit = 0.96;

        public PrintTablePage(WindowPrintPreviewModel document, int pageNumber, int rowStart, int rowCount, int columnStart, int columnCount, double[] columnWidths)
        {
            Document = document;
            PageNumber = pageNumber;
            RowStart = rowStart;
            RowCount = rowCount;
            ColumnStart = columnStart;
            ColumnCount = columnCount;
            ColumnWidths = columnWidths;
        }

        /// <summary>The preview the page belongs to (page size, margins, font, view).</summary>
        public WindowPrintPreviewModel Document { get; }

        /// <summary>The number of the page, from 1.</summary>
        public int PageNumber { get; }

        public int RowStart { get; }

        public int RowCount { get; }

        public int ColumnStart { get; }

        public int ColumnCount { get; }

        /// <summary>The width drawn for each column of the view (pixels).</summary>
        public double[] ColumnWidths { get; }

        /// <summary>
        /// Draws the printable area of the page: the header line, then the column names and the
        /// rows in a grid.
        /// </summary>
        public DrawingVisual DrawVisual()
        {
            View view = Document.ViewPrint;
            var visual = new DrawingVisual();
            double dpi = VisualTreeHelper.GetDpi(visual).PixelsPerDip;
            var typeface = new Typeface(Document.FontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
            var gridPen = new Pen(Brushes.Gray, Constants.PageGridLineWidth);
            var headerPen = new Pen(Brushes.Black, Constants.PageHeaderLineWidth);
            double rowHeight = Document.RowHeight;
            double width = 0;
            for (int column = ColumnStart; column < ColumnStart + ColumnCount; column++)
            {
                width += ColumnWidths[column];
            }

            using (DrawingContext context = visual.RenderOpen())
            {
                // Header: the document on the left, the page on the right, a line below.
                var title = Text(Document.Title, typeface, dpi);
                var page = Text("Page " + PageNumber.ToString(CultureInfo.CurrentCulture) + " of " + Document.Pages.Count.ToString(CultureInfo.CurrentCulture), typeface, dpi);
                context.DrawText(title, new Point(0, 0));
                context.DrawText(page, new Point(System.Math.Max(0, width - page.Width), 0));
                double top = rowHeight + Constants.PageHeaderMargin;
                context.DrawLine(headerPen, new Point(0, top - Constants.PageHeaderMargin / 2.0), new Point(width, top - Constants.PageHeaderMargin / 2.0));

                for (int rowIndex = -1; rowIndex < RowCount; rowIndex++)
                {
                    double left = 0;
                    for (int column = ColumnStart; column < ColumnStart + ColumnCount; column++)
                    {
                        Column viewColumn = view.Columns[column];
                        string value = rowIndex < 0 ? viewColumn.Name : view.Rows[RowStart + rowIndex][viewColumn];
                        var text = Text(value ?? string.Empty, typeface, dpi);
                        text.MaxTextWidth = System.Math.Max(1, ColumnWidths[column] - 4);
                        text.MaxLineCount = 1;
                        text.Trimming = TextTrimming.CharacterEllipsis;
                        if (rowIndex < 0)
                        {
                            text.SetFontWeight(FontWeights.Bold);
                        }

                        context.DrawText(text, new Point(left + 2, top + 1));
                        context.DrawRectangle(null, gridPen, new Rect(left, top, ColumnWidths[column], rowHeight));
                        left += ColumnWidths[column];
                    }

                    top += rowHeight;
                }
            }

            return visual;
        }

        private FormattedText Text(string value, Typeface typeface, double pixelsPerDip)
        {
            return new FormattedText(value, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, Constants.GridFontSize * 96.0 / 72.0, Brushes.Black, pixelsPerDip);
        }

        /// <summary>Printer units (hundredths of an inch) in pixels.</summary>
        public static double PrinterToPixels(double amount) => amount * PixelsPerPrinterUnit;
    }
}
