/*
 * Turns a PrintTablePage into a preview element for WPF binding. The page's drawing, or a
 * diagnostic centimetre grid, is painted through a VisualBrush onto a rectangle that the page
 * border insets inside a white, page-sized Border. Page size and border are converted with the
 * document's PreviewScale, so the same page can be shown at any zoom. Only one-way conversion is
 * supported.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using DataEdit.WPFGUI.ViewWindow.PrintPreview.Diagnostic;
using DataEdit.WPFGUI.ViewWindow.PrintPreview.Model;
using Size = System.Windows.Size;
using System.Windows.Shapes;

namespace DataEdit.WPFGUI.ViewWindow.PrintPreview.Converter
{
   [ValueConversion(typeof(PrintTablePage), typeof(Border))]
   public class PageToVisualConverter : IValueConverter
   {
      private readonly bool _debugMode;
      public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
      {
         // Any other value, including null, yields null, so the binding shows nothing.
         if (value is PrintTablePage tablePage)
            return GetPageUiElement(tablePage, tablePage.Document.PreviewScale);
         return null;
      }

      public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
      {
         throw new NotSupportedException();
      }

      private Border GetPageUiElement(PrintTablePage tablePage, double scale)
      {
         DrawingVisual visual;
         if (_debugMode)
         {
            var printRenderDiagnosic = new PrintRenderDiagnostic(tablePage.Document.PageSize, tablePage.Document.PageBorder);
            visual = printRenderDiagnosic.DrawPage();
         }
         else
         {
            visual = tablePage.DrawVisual();
         }

         var pageSize = PrinterToPixels(tablePage.Document.PageSize, scale);
         var margin = PrinterToPixels(tablePage.Document.PageBorder, scale);

         // The gap around each page also scales with the zoom: 10 at scale 0.5 gives 5.
         var border = new Border
         {
            Background = Brushes.White,
            Width = pageSize.Width,
            Height = pageSize.Height,
            Margin = new Thickness(10 * scale),
         };

         var rect = new Rectangle
         {
            Width = pageSize.Width - margin.Left - margin.Right,
            Height = pageSize.Height - margin.Top - margin.Bottom,
            Margin = margin,
         };

         // Stretch.Uniform fits the drawing into the inset rectangle and keeps its aspect ratio.
         var canvasBrush = new VisualBrush(visual)
         {
            Opacity = 1,
            Stretch = Stretch.Uniform,
         };

         rect.Fill = canvasBrush;
         border.Child = rect;
         return border;
      }

      private Size PrinterToPixels(Size amount, double scale) => new(PrinterToPixels(amount.Width, scale), PrinterToPixels(amount.Height, scale));
      private Thickness PrinterToPixels(Thickness amount, double scale) => new(PrinterToPixels(amount.Left, scale), PrinterToPixels(amount.Top, scale), PrinterToPixels(amount.Right, scale), PrinterToPixels(amount.Bottom, scale));

      /// <summary>
      /// 0.96 is WPF's 96 units per inch over the 100 per inch that UnitConversion uses for printer
      /// values. For example, 850 at scale 1.0 gives 816 pixels.
      /// </summary>
      private double PrinterToPixels(double amount, double scale) =>
         amount * 0.96 * scale;
   }
}
