/*
 * Holds a page's paper size and four margins in one internal scale and shows them in two other
 * unit systems: centimeters or inches for the user interface, and printer units for the printing
 * stack. Printer values arrive through SetPaperSize and SetPrinterMargins, and UI edits arrive
 * through the UserMargin setters. Both paths convert into the same private fields. Each accepted
 * change re-announces the matching User-prefixed property and fires Repaginate so listeners can
 * rebuild pages. Orientation leaves the stored size alone; width and height are swapped only when
 * read.
 */
using System;
using System.Drawing.Printing;
using System.Printing;
using System.Windows;

using WelmeLio.Core.Common;

namespace DataEdit.WPFGUI.ViewWindow.PrintPreview.Helper {
    /// <summary>
    /// Stored page size is kept unrotated, and PageOrientation only decides which stored dimension
    /// is reported as the width.
    /// </summary>
    public class PaperMeasure : NotificationObject {
        private PageOrientation _pageOrientation = PageOrientation.Portrait;
        /// <summary>
        /// The internal scale follows from the Centimeters branch of UserToInternal, which
        /// multiplies by 10, so a stored 25 corresponds to 2.5 cm.
        /// </summary>
        private double _pageWidth = 0;
        private double _pageHeight = 0;
        private double _marginTop = 0;
        private double _marginBottom = 0;
        private double _marginLeft = 0;
        private double _marginRight = 0;
        /// <summary>
        /// Backing delegate for Repaginate; it stays null until a handler subscribes, and
        /// OnRepaginate checks for that.
        /// </summary>
        private EventHandler _eventRepaginate;

        private Unit _unitUser = Unit.Centimeters;

        public enum Unit {
            Inches,
            Centimeters,
        }

        /// <summary>
        /// Switching units changes none of the stored values, only how they are shown, so every
        /// User-prefixed property is re-announced.
        /// </summary>
        public Unit UserUnits {
            get { return _unitUser; }
            set {
                if (this.SetAndNotify<Unit>(ref _unitUser, value, "UserUnits")) {
                    RaisePropertyChanged("UserUnitsName");
                    RaisePropertyChanged("UserMarginTop");
                    RaisePropertyChanged("UserMarginLeft");
                    RaisePropertyChanged("UserMarginRight");
                    RaisePropertyChanged("UserMarginBottom");
                    RaisePropertyChanged("UserPageWidth");
                    RaisePropertyChanged("UserPageHeight");
                }
            }
        }

        public event EventHandler Repaginate {
            add { _eventRepaginate += value; }
            remove { _eventRepaginate -= value; }
        }

        /// <summary>
        /// Any unit value outside the two cases also falls back to "cm", matching the fallback in
        /// the conversion methods.
        /// </summary>
        public string UserUnitsName {
            get {
                switch (_unitUser) {
                    case Unit.Centimeters:
                        return "cm";
                    case Unit.Inches:
                        return "in";
                }
                return "cm";
            }
        }

        /// <summary>
        /// Re-announces width and height because the two User getters swap on orientation, and
        /// repaginates because the printable area changes shape.
        /// </summary>
        public PageOrientation PageOrientation {
            get { return _pageOrientation; }
            set {
                if (this.SetAndNotify<PageOrientation>(ref _pageOrientation, value, "PageOrientation")) {
                    RaisePropertyChanged("UserPageWidth");
                    RaisePropertyChanged("UserPageHeight");
                    OnRepaginate();
                }
            }
        }

        /// <summary>
        /// In landscape the stored height is reported as the width. For example, a stored 210 by
        /// 297 reads as 29.7 wide by 21 tall in centimeters.
        /// </summary>
        public double UserPageWidth { get {
            if (_pageOrientation == PageOrientation.Landscape) {
                return InternalToUser(PageHeight);
            } else {
                return InternalToUser(PageWidth);
            }
        } }

        public double UserPageHeight { get {
            if (_pageOrientation == PageOrientation.Landscape) {
                return InternalToUser(PageWidth);
            } else {
                return InternalToUser(PageHeight);
            }
        } }

        /// <summary>
        /// The setter goes through MarginTop, so negative input is clamped to 0 and an unchanged
        /// value raises nothing.
        /// </summary>
        public double UserMarginTop { 
            get { return InternalToUser(MarginTop); }
            set { MarginTop = UserToInternal(value); }
        }

        public double UserMarginBottom {
            get { return InternalToUser(MarginBottom); }
            set { MarginBottom = UserToInternal(value); }
        }

        public double UserMarginLeft {
            get { return InternalToUser(MarginLeft); }
            set { MarginLeft = UserToInternal(value); }
        }

        public double UserMarginRight {
            get { return InternalToUser(MarginRight); }
            set { MarginRight = UserToInternal(value); }
        }

        /// <summary>
        /// The PrinterPage and PrinterMargin setters are private, so outside code sets printer
        /// values only through SetPaperSize and SetPrinterMargins.
        /// </summary>
        public double PrinterPageWidth { 
            get { return InternalToPrinter(PageWidth); }
            private set { PageWidth = PrinterToInternal(value); }
        }

        /// <summary>
        /// The height of the printer paper (printer units)
        /// </summary>
        public double PrinterPageHeight {
            get { return InternalToPrinter(PageHeight); }
            private set { PageHeight = PrinterToInternal(value); }
        }

        /// <summary>
        /// The top margin of the printer paper (printer units)
        /// </summary>
        public double PrinterMarginTop {
            get { return InternalToPrinter(MarginTop); }
            private set { MarginTop = PrinterToInternal(value); }
        }

        /// <summary>
        /// The bottom margin of the printer paper (printer units)
        /// </summary>
        public double PrinterMarginBottom {
            get { return InternalToPrinter(MarginBottom); }
            private set { MarginBottom = PrinterToInternal(value); }
        }

        /// <summary>
        /// The left margin of the printer paper (printer units)
        /// </summary>
        public double PrinterMarginLeft {
            get { return InternalToPrinter(MarginLeft); }
            private set { MarginLeft = PrinterToInternal(value); }
        }

        /// <summary>
        /// The right margin of the printer paper (printer units)
        /// </summary>
        public double PrinterMarginRight {
            get { return InternalToPrinter(MarginRight); }
            private set { MarginRight = PrinterToInternal(value); }
        }

        /// <summary>
        /// Clamps the value to zero or above, then compares it with Object.Equals, so an identical
        /// value raises no notification and no Repaginate. Only the User-prefixed name is
        /// announced, not PageWidth itself.
        /// </summary>
        public double PageWidth {
            get { return _pageWidth; }
            private set {
                value = Math.Max(0, value);
                if (!Object.Equals(_pageWidth, value)) {
                    _pageWidth = value;
                    RaisePropertyChanged("UserPageWidth");
                    OnRepaginate();
                }
            }
        }

        public double PageHeight {
            get { return _pageHeight; }
            private set {
                value = Math.Max(0, value);
                if (!Object.Equals(_pageHeight, value)) {
                    _pageHeight = value;
                    RaisePropertyChanged("UserPageHeight");
                    OnRepaginate();
                }
            }
        }

        public double MarginTop {
            get { return _marginTop; }
            private set {
                value = Math.Max(0, value);
                if (!Object.Equals(_marginTop, value)) {
                    _marginTop = value;
                    RaisePropertyChanged("UserMarginTop");
                    OnRepaginate();
                }
            }
        }

        public double MarginBottom {
            get { return _marginBottom; }
            private set {
                value = Math.Max(0, value);
                if (!Object.Equals(_marginBottom, value)) {
                    _marginBottom = value;
                    RaisePropertyChanged("UserMarginBottom");
                    OnRepaginate();
                }
            }
        }

        public double MarginLeft {
            get { return _marginLeft; }
            private set {
                value = Math.Max(0, value);
                if (!Object.Equals(_marginLeft, value)) {
                    _marginLeft = value;
                    RaisePropertyChanged("UserMarginLeft");
                    OnRepaginate();
                }
            }
        }

        public double MarginRight {
            get { return _marginRight; }
            private set {
                value = Math.Max(0, value);
                if (!Object.Equals(_marginRight, value)) {
                    _marginRight = value;
                    RaisePropertyChanged("UserMarginRight");
                    OnRepaginate();
                }
            }
        }

        /// <summary>
        /// Runs synchronously once per changed value, so SetPrinterMargins can fire it up to four
        /// times and SetPaperSize up to twice.
        /// </summary>
        protected virtual void OnRepaginate() {
            if (_eventRepaginate != null) _eventRepaginate(this, EventArgs.Empty);
        }

        /// <summary>
        /// An exact comparison with zero works here because the fields start at 0 and every setter
        /// clamps negatives to 0.
        /// </summary>
        public bool HaveZeroMargins() {
            return
                _marginTop == 0 &&
                _marginBottom == 0 &&
                _marginLeft == 0 &&
                _marginRight == 0;
        }

        /// <summary>
        /// Set private variables (in printer space units) based on a particular
        /// paper size provided by the printer stack.
        /// </summary>
        public void SetPaperSize(PaperSize paperSize) {
            // A null size is ignored, and the previous page size stays in place. PaperSize reports
            // width and height in hundredths of an inch, which is the printer unit the Printer
            // properties accept.
            if (paperSize == null) return;
            PrinterPageWidth = paperSize.Width;
            PrinterPageHeight = paperSize.Height;
        }

        /// <summary>
        /// Returns printer units with width and height swapped in landscape, unlike the stored
        /// PageWidth and PageHeight, which stay unrotated.
        /// </summary>
        public Size GetPaperSizeOriented() {
            if (_pageOrientation == PageOrientation.Landscape) {
                return new Size(PrinterPageHeight, PrinterPageWidth);
            } else {
                return new Size(PrinterPageWidth, PrinterPageHeight);
            }
        }

        /// <summary>
        /// Set private variables (in printer space units) based on 
        /// a particular thickness (wpf style margins) provided by the
        /// printing stack.
        /// </summary>
        public void SetPrinterMargins(Thickness marginsSource) {
            // Each margin is assigned separately, so a Repaginate handler can run while only some
            // of the four margins have been updated.
            PrinterMarginTop = marginsSource.Top;
            PrinterMarginBottom = marginsSource.Bottom;
            PrinterMarginLeft = marginsSource.Left;
            PrinterMarginRight = marginsSource.Right;
        }

        /// <summary>
        /// Return the current private variables in printer space units
        /// </summary>
        public Thickness GetPrinterMargins() {
            // Thickness takes left, top, right and bottom in that order, which is why these
            // arguments differ from the setter order above.
            return new Thickness(
                PrinterMarginLeft, PrinterMarginTop, 
                PrinterMarginRight, PrinterMarginBottom);
        }

        /// <summary>
        /// In Centimeters, 2.5 becomes 25. In Inches, the value first passes through
        /// InchesToCentimeters and is then multiplied by 10 to reach the same internal scale. Any
        /// other unit value is treated as centimeters.
        /// </summary>
        private double UserToInternal(double fltUser) {
            switch (_unitUser) {
                case Unit.Centimeters:
                    return fltUser * 10;
                case Unit.Inches:
                    return UnitConversion.InchesToCentimeters(fltUser) * 10;
            }
            return fltUser * 10;
        }

        /// <summary>
        /// Mirrors UserToInternal step for step: divides by 10 for centimeters, and for inches
        /// divides by 10 before CentimetersToInches. The UserMargin getters therefore read back in
        /// whichever unit is current.
        /// </summary>
        private double InternalToUser(double fltInternal) {
            switch (_unitUser) {
                case Unit.Centimeters:
                    return fltInternal / 10;
                case Unit.Inches:
                    return UnitConversion.CentimetersToInches(fltInternal / 10);
            }
            return fltInternal / 10;
        }

        /// <summary>
        /// Converts the printer value with InchesToCentimeters and then divides by 10.
        /// InternalToPrinter below runs the reverse conversion and multiplies by 10, so the two
        /// steps mirror each other.
        /// </summary>
        private double PrinterToInternal(double fltPrinter) {
            return UnitConversion.InchesToCentimeters(fltPrinter) / 10;
        } 

        private double InternalToPrinter(double fltInternal) {
            return UnitConversion.CentimetersToInches(fltInternal) * 10;
        } 
    }
}
