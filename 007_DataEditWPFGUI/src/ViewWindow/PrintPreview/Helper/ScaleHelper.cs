/*
 * Scale factors and helpers for fitting page content inside printer hard margins. GetPageScale
 * gives a factor per axis. The extension methods apply such a factor to a coordinate, size or
 * thickness, or subtract a hard margin from a thickness.
 */
using System;
using System.Windows;

namespace DataEdit.WPFGUI.ViewWindow.PrintPreview.Helper;

public static class ScaleHelper
{
   public static Size GetPageScale(Size pageSize, Thickness pageMargin, Thickness hardMargin)
   {
      double decCalculatedWidth = pageSize.Width - (pageMargin.Left + pageMargin.Right);
      double decCalculatedHeight = pageSize.Height - (pageMargin.Top + pageMargin.Bottom);

      // Example: a page 1000 wide with margins of 50 and hard margins of 20 on each side shrinks
      // from 900 to 860, a factor of about 0.956. Negative hard margins would give a factor above
      // 1, which Math.Min caps at 1.
      double decInnerWidth = pageSize.Width - (pageMargin.Left + pageMargin.Right) - (hardMargin.Left + hardMargin.Right);
      double decInnerHeight = pageSize.Height - (pageMargin.Top + pageMargin.Bottom) - (hardMargin.Top + hardMargin.Bottom);

      // make sure we never scale above 100%
      double decScaleX = Math.Min(1, decInnerWidth / decCalculatedWidth);
      double decScaleY = Math.Min(1, decInnerHeight / decCalculatedHeight);

      return new Size(decScaleX, decScaleY);
   }

   public static double ScaledX(this double source, Size scale) => source * scale.Width;

   public static double ScaledY(this double source, Size scale) => source * scale.Height;

   public static Size ScaledSize(this Size sourceSize, Size scale) => new(sourceSize.Width * scale.Width, sourceSize.Height * scale.Height);

   public static Thickness ScaledThickness(this Thickness sourceThickness, Size scale) => new(sourceThickness.Left * scale.Width, sourceThickness.Top * scale.Height, sourceThickness.Right * scale.Width, sourceThickness.Bottom * scale.Height);

   public static Thickness OffsetThickness(this Thickness sourceThickness, Thickness hardMargin) => new(
      sourceThickness.Left - hardMargin.Left, sourceThickness.Top - hardMargin.Top, sourceThickness.Right - hardMargin.Right, sourceThickness.Bottom - hardMargin.Bottom);
}
