/*
 * Draws a diagnostic page in printer units: a grey grid inside the page border, with a line every
 * centimetre, and a black outline round that area. Each line is labelled with its distance from
 * the page edge in centimetres. Pens, font and DPI are set up lazily on the first DrawPage call
 * and reused after that. Each call returns a new DrawingVisual.
 */
using System.Windows;
using System.Windows.Media;
using DataEdit.WPFGUI.ViewWindow.PrintPreview.Helper;

namespace DataEdit.WPFGUI.ViewWindow.PrintPreview.Diagnostic;

public class PrintRenderDiagnostic
{
   private DpiScale _dpiScale;
   private Typeface _pageHeaderFont;
   private double _pageHeaderFontSize;
   private Pen _gridLinePen;
   private Pen _bodyLinePen;
   private Size _pageSize;
   private Thickness _pageBorder;

   public PrintRenderDiagnostic(Size pageSize, Thickness pageBorder)
   {
      _pageSize = pageSize;
      _pageBorder = pageBorder;
   }

   public DrawingVisual DrawPage()
   {
      var drawingVisual = new DrawingVisual();
      Initialise();
      using (var drawingContext = drawingVisual.RenderOpen())
      {
         DrawPageBody(drawingContext);
         DrawBody(drawingContext);
      }

      return drawingVisual;
   }

   private void Initialise()
   {
      // The font doubles as the set-up flag, so later DrawPage calls on the same instance skip
      // this.
      if (_pageHeaderFont != null) return;
      // A DPI scale of 1.0 makes PixelsPerDip 1, so text is measured in plain drawing units.
      _dpiScale = new DpiScale(1.0, 1.0);
      _pageHeaderFont = new Typeface(new FontFamily("Ariel"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
      _pageHeaderFontSize = 8;
      _gridLinePen = new Pen(Brushes.Gray, 0.5);
      _bodyLinePen = new Pen(Brushes.Black, 0.5);
   }

   private void DrawPageBody(
      DrawingContext drawingContext)
   {
   }

   private void DrawBody(
      DrawingContext drawingContext)
   {
      var rectBody = GetBodyRect();
      double decPrinterPerStep = UnitConversion.CentimetersToPrinter(1.0);
      // Steps start at the page origin, not at the body edge, so lines fall on whole centimetres
      // of the page. With a left border of 50, the first line drawn is at 78.75 (2 cm) and is
      // labelled 2.00.
      for (double decXStep = 0.0; decXStep < this._pageSize.Width; decXStep += decPrinterPerStep)
      {
         if (decXStep >= rectBody.Left && decXStep <= rectBody.Right)
         {
            drawingContext.DrawLine(_gridLinePen, new Point(decXStep, rectBody.Top), new Point(decXStep, rectBody.Bottom));
            double decCtmsX = UnitConversion.PrinterToCentimeters(decXStep);
            // string.Format uses the current culture, so the decimal separator follows the user's
            // settings.
            string pstrLineLabel = string.Format("{0:0.00}", decCtmsX);
            // The label sits 1 unit right of its line and 1.95 cm below the body top.
            DrawLineLabel(drawingContext, pstrLineLabel, decXStep + 1.0, rectBody.Top + UnitConversion.CentimetersToPrinter(1.95));
         }
      }

      for (double decYStep = 0.0; decYStep < this._pageSize.Height; decYStep += decPrinterPerStep)
      {
         if (decYStep >= rectBody.Top && decYStep <= rectBody.Bottom)
         {
            drawingContext.DrawLine(_gridLinePen, new Point(rectBody.Left, decYStep), new Point(rectBody.Right, decYStep));
            double decCtmsY = UnitConversion.PrinterToCentimeters(decYStep);
            string pstrLineLabel = string.Format("{0:0.00}", decCtmsY);
            DrawLineLabel(drawingContext, pstrLineLabel, rectBody.Left + UnitConversion.CentimetersToPrinter(1.95), decYStep + 1.0);
         }
      }

      // The outline is drawn last so it lies over the ends of the grid lines.
      drawingContext.DrawRectangle(Brushes.Transparent, _bodyLinePen, rectBody);
   }

   private double DrawLineLabel(
      DrawingContext drawingContext,
      string cellText,
      double xPos,
      double yPos)
   {
      // Empty or null text draws nothing and returns 0; otherwise the returned value is the inked
      // height of the text (Extent).
      if (string.IsNullOrEmpty(cellText))
         return 0.0;
      var formattedText = new FormattedText(cellText, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, _pageHeaderFont, _pageHeaderFontSize, Brushes.Black, _dpiScale.PixelsPerDip);
      drawingContext.DrawText(formattedText, new Point(xPos, yPos));
      return formattedText.Extent;
   }

   private Rect GetPageRect() => new(0.0, 0.0, _pageSize.Width, _pageSize.Height);

   /// <summary>
   /// The body is the page minus the border on each side: a page 1000 wide with borders of 50 gives
   /// a rect 900 wide starting at x 50.
   /// </summary>
   private Rect GetBodyRect() => new(_pageBorder.Left, _pageBorder.Top, _pageSize.Width - _pageBorder.Left - _pageBorder.Right, _pageSize.Height - _pageBorder.Top - _pageBorder.Bottom);
}
