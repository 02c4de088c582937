/*
 * Shared print-preview layout values: page header margin, header and grid line widths, and grid
 * font size.
 */
namespace DataEdit.WPFGUI.ViewWindow.PrintPreview.Constant;

public class Constants
{
   public const int PageHeaderMargin = 5;
   public const double PageHeaderLineWidth = 0.5;
   public const double PageGridLineWidth = 1.0;
   public const int GridFontSize = 8;
}
