using System;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using DataEdit.WPFGUI.ViewWindow.PrintPreview.Constant;
using DataEdit.WPFGUI.ViewWindow.PrintPreview.Helper;
using DataEdit.WPFGUI.ViewWindow.PrintPreview.Model;
using DataEdit.WPFGUI.ViewWindow.PrintPreview.Params;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using Size = System.Windows.Size;

namespace DataEdit.WPFGUI.ViewWindow.PrintPreview
{
    /// <summary>
    /// Previews and prints the current view of a document: the view is cut into pages (blocks of
    /// rows, and of columns where they do not fit across) for the paper and margins chosen, and
    /// "Print" sends those pages to a printer.
    /// </summary>
    public class WindowPrintPreviewModel : BaseWindowViewModel
    {
        private const int MeasureRowCount = 200;

        private PrintDocumentParams _parameters;
        private readonly PaperMeasure _paper = new PaperMeasure();
        private readonly ObservableCollection<PrintTablePage> _pages = new ObservableCollection<PrintTablePage>();
        private double _previewScale = 0.75;
        private string _printerName;
        private PaperSize[] _paperSizes = new PaperSize[0];
        private PaperSize _paperSize;

        public WindowPrintPreviewModel()
        {
            // A4 with half inch margins until the printer says otherwise (printer units).
            _paper.SetPaperSize(new PaperSize("A4", 827, 1169));
            _paper.SetPrinterMargins(new Thickness(50));
            _paper.Repaginate += (sender, e) => Paginate();
            PrinterName = new PrinterSettings().PrinterName;
        }

        public PrintDocumentParams Parameters
        {
            get => _parameters;
            set
            {
                _parameters = value;
                Paginate();
                RaisePropertyChanged(nameof(Parameters));
                RaisePropertyChanged(nameof(Title));
                RaisePropertyChanged(nameof(ViewColumns));
            }
        }

        /// <summary>The installed printers.</summary>
        public string[] PrinterNames => PrinterSettings.InstalledPrinters.Cast<string>().ToArray();

        /// <summary>The printer printed to (the default at first); its paper sizes fill PaperSizes.</summary>
        public string PrinterName
        {
            get => _printerName;
            set
            {
                if (SetAndNotify(ref _printerName, value))
                {
                    var settings = new PrinterSettings { PrinterName = value };
                    _paperSizes = settings.IsValid ? settings.PaperSizes.Cast<PaperSize>().ToArray() : new PaperSize[0];
                    RaisePropertyChanged(nameof(PaperSizes));
                }
            }
        }

        /// <summary>The paper sizes of the printer.</summary>
        public PaperSize[] PaperSizes => _paperSizes;

        /// <summary>The paper size chosen; the pages are cut to it.</summary>
        public PaperSize PaperSize
        {
            get => _paperSize;
            set
            {
                if (SetAndNotify(ref _paperSize, value))
                {
                    _paper.SetPaperSize(value);
                }
            }
        }

        /// <summary>The paper, its orientation and margins.</summary>
        public PaperMeasure Paper => _paper;

        public ObservableCollection<PrintTablePage> Pages => _pages;

        /// <summary>The scale the pages are previewed at.</summary>
        public double PreviewScale
        {
            get => _previewScale;
            set => SetAndNotify(ref _previewScale, value);
        }

        /// <summary>The paper size in printer units, turned for the orientation.</summary>
        public Size PageSize => _paper.GetPaperSizeOriented();

        /// <summary>The margins in printer units.</summary>
        public Thickness PageBorder => _paper.GetPrinterMargins();

        public string Title => _parameters?.DocumentEdit?.Name ?? string.Empty;

        public View ViewPrint => _parameters?.ViewPrint;

        public ColumnCollection ViewColumns => _parameters?.ViewPrint?.Columns;

        public FontFamily FontFamily => _parameters?.FontInfo?.Family ?? new FontFamily("Calibri");

        /// <summary>The height of a printed row (pixels).</summary>
        public double RowHeight => Math.Ceiling(Constants.GridFontSize * 96.0 / 72.0 * 1.5);

        /// <summary>"Print" prints the pages; the result is true once they were sent.</summary>
        public bool? CompleteOperation(string parameter)
        {
            if (string.Equals(parameter, "Print", StringComparison.OrdinalIgnoreCase))
            {
                return Print();
            }

            return false;
        }

        public bool CanCompleteOperation(string parameter)
        {
            return !string.Equals(parameter, "Print", StringComparison.OrdinalIgnoreCase) || _pages.Count > 0;
        }

        /// <summary>The preview asks nothing before it closes.</summary>
        public bool ConfirmClose()
        {
            return true;
        }

        /// <summary>
        /// Sends the pages to the printer the user picks (the chosen printer at first).
        /// </summary>
        public bool Print()
        {
            var dialog = new PrintDialog();
            if (!string.IsNullOrEmpty(_printerName))
            {
                dialog.PrintQueue = new LocalPrintServer().GetPrintQueue(_printerName);
            }

            if (dialog.ShowDialog() != true)
            {
                return false;
            }

            dialog.PrintDocument(new TablePaginator(this), Title);
            return true;
        }

        /// <summary>
        /// Measures the columns (their names and first rows) and cuts the view into pages that
        /// fit the printable area: rows down, then columns across.
        /// </summary>
        private void Paginate()
        {
            _pages.Clear();
            View view = ViewPrint;
            if (view == null || view.Columns.Count == 0)
            {
                RaisePropertyChanged(nameof(PageSize));
                RaisePropertyChanged(nameof(PageBorder));
                return;
            }

            Size page = PageSize;
            Thickness border = PageBorder;
            double printWidth = PrintTablePage.PrinterToPixels(page.Width - border.Left - border.Right);
            double printHeight = PrintTablePage.PrinterToPixels(page.Height - border.Top - border.Bottom);

            double[] widths = MeasureColumns(view, printWidth);
            double rowHeight = RowHeight;
            // The page header and the column names take a row each.
            int rowsPerPage = Math.Max(1, (int)((printHeight - Constants.PageHeaderMargin) / rowHeight) - 2);

            int pageNumber = 1;
            for (int rowStart = 0; rowStart < Math.Max(1, view.Rows.Count); rowStart += rowsPerPage)
            {
                int rowCount = Math.Min(rowsPerPage, view.Rows.Count - rowStart);
                int columnStart = 0;
                while (columnStart < widths.Length)
                {
                    int columnCount = 0;
                    double used = 0;
                    while (columnStart + columnCount < widths.Length && (columnCount == 0 || used + widths[columnStart + columnCount] <= printWidth))
                    {
                        used += widths[columnStart + columnCount];
                        columnCount++;
                    }

                    _pages.Add(new PrintTablePage(this, pageNumber++, rowStart, Math.Max(0, rowCount), columnStart, columnCount, widths));
                    columnStart += columnCount;
                }
            }

            RaisePropertyChanged(nameof(PageSize));
            RaisePropertyChanged(nameof(PageBorder));
        }

        private double[] MeasureColumns(View view, double printWidth)
        {
            var typeface = new Typeface(FontFamily, FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
            double fontSize = Constants.GridFontSize * 96.0 / 72.0;
            var widths = new double[view.Columns.Count];
            for (int column = 0; column < view.Columns.Count; column++)
            {
                Column viewColumn = view.Columns[column];
                double width = Measure(viewColumn.Name, typeface, fontSize);
                for (int row = 0; row < view.Rows.Count && row < MeasureRowCount; row++)
                {
                    width = Math.Max(width, Measure(view.Rows[row][viewColumn], typeface, fontSize));
                }

                widths[column] = Math.Min(printWidth, width + 6);
            }

            return widths;
        }

        private static double Measure(string value, Typeface typeface, double fontSize)
        {
            return new FormattedText(value ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, fontSize, Brushes.Black, 1.0).WidthIncludingTrailingWhitespace;
        }

        /// <summary>
        /// Hands the pages to the printer, each placed inside the margins.
        /// </summary>
        private class TablePaginator : DocumentPaginator
        {
            private readonly WindowPrintPreviewModel _model;

            public TablePaginator(WindowPrintPreviewModel model)
            {
                _model = model;
                Size page = model.PageSize;
                PageSize = new Size(PrintTablePage.PrinterToPixels(page.Width), PrintTablePage.PrinterToPixels(page.Height));
            }

            public override bool IsPageCountValid => true;

            public override int PageCount => _model.Pages.Count;

            public override Size PageSize { get; set; }

            public override IDocumentPaginatorSource Source => null;

            public override DocumentPage GetPage(int pageNumber)
            {
                if (pageNumber < 0 || pageNumber >= _model.Pages.Count)
                {
                    return DocumentPage.Missing;
                }

                Thickness border = _model.PageBorder;
                DrawingVisual visual = _model.Pages[pageNumber].DrawVisual();
                visual.Transform = new TranslateTransform(PrintTablePage.PrinterToPixels(border.Left), PrintTablePage.PrinterToPixels(border.Top));
                return new DocumentPage(visual, PageSize, new Rect(PageSize), new Rect(PageSize));
            }
        }
    }
}
