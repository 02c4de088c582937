/*
 * Converts between inches, centimetres and printer units, where one printer unit is a hundredth of
 * an inch.
 */
namespace DataEdit.WPFGUI.ViewWindow.PrintPreview.Helper
{
   public static class UnitConversion
   {
      /// <summary>
      /// Matches the signature of every converter below, so any one of them can be passed as a
      /// parameter.
      /// </summary>
      public delegate double UnitConversionDelegate(double decFrom);

      /// <summary>
      /// Inches per centimetre, so CentimetersToPrinter(1.0) gives 39.375 printer units.
      /// </summary>
      private const double c_decInchPerCentimeter = 0.39375;

      public static double InchesToCentimeters( double decInches ) => decInches / c_decInchPerCentimeter;

      public static double InchesToPrinter( double decInches ) => decInches * 100.0;

      public static double PrinterToInches( double decPrinter ) => decPrinter / 100.0;

      public static double CentimetersToInches( double decCentimeters ) => decCentimeters * c_decInchPerCentimeter;

      public static double CentimetersToPrinter( double decCentimeters ) => decCentimeters * c_decInchPerCentimeter * 100.0;

      public static double PrinterToCentimeters( double decPrinter ) => decPrinter / c_decInchPerCentimeter / 100.0;
   }
}
