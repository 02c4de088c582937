using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using DataEdit.WPFGUI.ViewWindow.PrintPreview.Helper;

namespace DataEdit.WPFGUI.ViewWindow.PrintPreview.Diagnostic;

/// <summary>
/// A single-page document that prints the centimetre grid, shrunk to fit inside the printer's hard
/// margins.
/// </summary>
internal class GridPaginatorDiagnostic : DocumentPaginator
{
   // use the 'maximized' area for the printout - there's hardly ever a requirement for borders
   private Thickness _pageMargin = new(0);

   // Printer hardware might have an unprintable area around the page - make sure the printout doesn't start right at the edge
   private Thickness _hardMargin = new(0);
   private readonly Thickness _emptyMargin = new(0);
   private Size _pageSize;
   private TransformGroup _transformGroup;

   public GridPaginatorDiagnostic()
   {
   }

   // Don't know how to work this, therefore a constant value
   public override bool IsPageCountValid => true;

   public override int PageCount => 1;

   public Thickness HardMargin
   {
      get => _hardMargin;
      set => _hardMargin = value;
   }

   public Thickness PageMargin
   {
      get => _pageMargin;
      set => _pageMargin = value;
   }

   public Rect RenderRect
   {
      get
      {
         double decHorizMargin = PageMargin.Left + PageMargin.Right;
         double decVertMargin = PageMargin.Top + PageMargin.Bottom;
         return new Rect(
            PageMargin.Left,
            PageMargin.Top,
            PageSize.Width - decHorizMargin,
            PageSize.Height - decVertMargin);
      }
   }

   // Set or get the size of a page in this document.
   public override Size PageSize
   {
      get => _pageSize;
      set => _pageSize = value;
   }

   public override DocumentPage GetPage(int pageNumber)
   {
      // Only page 0 exists, and higher numbers return Missing. Negative numbers still render the
      // grid.
      if (pageNumber > 0)
         return DocumentPage.Missing;

      // Main page
      var printRenderDiagnostic = new PrintRenderDiagnostic(PageSize, PageMargin);
      var renderedPage = printRenderDiagnostic.DrawPage();
      renderedPage = AdjustVisualForHardMargins(pageVisual: renderedPage);
      // The bleed box and the content box both cover the whole page.
      return new DocumentPage(renderedPage, PageSize, new Rect(PageSize), new Rect(PageSize));
   }

   private DrawingVisual AdjustVisualForHardMargins( DrawingVisual pageVisual )
   {
      // skip everything if hard margins are zero
      if (_hardMargin.Equals(_emptyMargin)) return pageVisual;
      pageVisual.Transform = GetAdjustVisualForHardMargins();
      return pageVisual;
   }

   private TransformGroup GetAdjustVisualForHardMargins()
   {
      // The transform is built once and then reused. Changing PageSize, PageMargin or HardMargin
      // afterwards does not rebuild it.
      if (_transformGroup != null) return _transformGroup;
      var scale = ScaleHelper.GetPageScale(PageSize, PageMargin, _hardMargin);
      ScaleTransform scaleTrans;
      var renderRect = RenderRect;
      // A landscape render area is scaled about its right edge (x = render width), and a portrait
      // one about the top-left corner.
      if (renderRect.Width > renderRect.Height)
         scaleTrans = new ScaleTransform(scale.Width, scale.Height, renderRect.Width, 0);
      else
         scaleTrans = new ScaleTransform(scale.Width, scale.Height, 0, 0);
      _transformGroup = new TransformGroup();
      _transformGroup.Children.Add(scaleTrans);
      return _transformGroup;
   }

   public override IDocumentPaginatorSource Source => null;
}
