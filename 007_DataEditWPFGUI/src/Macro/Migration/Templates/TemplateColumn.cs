/*
 * Holds one column definition from an older template format and reads and writes it as a column
 * XML element with one attribute per set property. FromXML creates a column bound to its parent
 * collection, passes every attribute through _SetNamedValue, then lets
 * MigrationHelper.AutoConfigure fill properties that were not given. Widths are ILength values
 * expressed in the parent collection's MeasureUnits: setters convert incoming lengths to those
 * units when a parent is set and clone them otherwise, and ChangeUnits re-expresses stored widths
 * when the units change. Equals, GetHashCode and CompareTo depend on the name mask alone, compared
 * ordinally.
 */
using System;
using System.Globalization;
using System.Xml;

using WelmeLio.Core.Measurement.Distance;
using WelmeLio.Core.Measurement.Distance.Interface;
using WelmeLio.Core.Measurement.Distance.Units.Machine;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using DataEdit.WPFGUI.Macro.Migration.Helper;

namespace DataEdit.WPFGUI.Macro.Migration.Templates
  {
  public class TemplateColumn
    {
    #region Member data

    /// <summary>
    /// Owning collection; supplies MeasureUnits and is the target of MoveItem and Delete. While
    /// null, width setters clone instead of converting and the numeric width setters clear the
    /// width.
    /// </summary>
    private TemplateColumnCollection _ccParent;
    private string _strNameMask = String.Empty;
    /// <summary>
    /// Starts as DontMove, the first enum member, until a placement attribute or setter changes it.
    /// </summary>
    private MergePosition _mpPlacement;
    private bool _bVisible = true;
    /// <summary>
    /// Null means no width was given; ColumnWidthInPixels then reports -1.
    /// </summary>
    private ILength _lenColumnWidth;
    private TextType _ctType;
    private string _strFormat = string.Empty;
    private string _strNullText = string.Empty;
    /// <summary>
    /// Null means not specified. ToXML leaves null values out, and writes readonly only when it is
    /// true.
    /// </summary>
    private bool? _bReadOnly;
    /// <summary>
    /// Stays -1 until internal code assigns it; no shown path writes it to XML.
    /// </summary>
    private int _nOrdinal = -1;
    /// <summary>
    /// Null means automatic width, which is what AutoWidth reports.
    /// </summary>
    private ILength _lenOutputWidth;
    private bool? _bAllowWrap;
    private HAlignment? _alAlignment;
    private bool? _bUseTextEditor;

    #endregion

    #region Construction

    public TemplateColumn()
      {
      }


    /// <summary>
    /// Cleans the name, then passes true to AutoConfigure as UpdateType does; FromXML passes false
    /// instead.
    /// </summary>
    internal TemplateColumn(string strName, TextType ctType)
      {
      _strNameMask = MigrationHelper.CleanName(strName);
      _ctType = ctType;

      // Set the prefered default

      MigrationHelper.AutoConfigure(this, true);
      }


    /// <summary>
    /// Takes every field from colCopy through the copy constructor, then replaces the mask with the
    /// cleaned new name.
    /// </summary>
    internal TemplateColumn(string strName, TemplateColumn colCopy) : this(colCopy)
      {
      _strNameMask = MigrationHelper.CleanName(strName);
      }


    /// <summary>
    /// The parent is not copied, so the copy starts detached, and width objects are cloned rather
    /// than shared with colCopy.
    /// </summary>
    internal TemplateColumn(TemplateColumn colCopy)
      {
      _strNameMask = colCopy._strNameMask;
      _mpPlacement = colCopy._mpPlacement;
      _bVisible = colCopy._bVisible;

      if (colCopy._lenColumnWidth != null)
        _lenColumnWidth = (ILength)((ICloneable)colCopy._lenColumnWidth).Clone();

      _ctType = colCopy._ctType;
      _strFormat = colCopy._strFormat;
      _strNullText = colCopy._strNullText;
      _bReadOnly = colCopy._bReadOnly;
      _nOrdinal = colCopy._nOrdinal;

      if (colCopy._lenOutputWidth != null)
        _lenOutputWidth = (ILength)((ICloneable)colCopy._lenOutputWidth).Clone();

      _bAllowWrap = colCopy._bAllowWrap;
      _alAlignment = colCopy._alAlignment;
      _bUseTextEditor = colCopy._bUseTextEditor;
      }

    #endregion

    #region Properties

    internal TemplateColumnCollection Parent
      {
      get { return _ccParent; }
      set { _ccParent = value; }
      }
      

    public string NameMask
      {
      get { return _strNameMask; }
      set
        {
        // The value is cleaned first; a value differing from the current mask only in letter case
        // is ignored, so this setter cannot change case alone.
        value = MigrationHelper.CleanName(value);

        if (String.Compare(value, _strNameMask, StringComparison.OrdinalIgnoreCase) != 0)
          _strNameMask = value;
        }
      }

    public MergePosition Placement
      {
      get { return _mpPlacement; }
      set
        {
        if (Equals(value, _mpPlacement) == false)
          _mpPlacement = value;
        }
      }

    public bool Visible
      {
      get { return _bVisible; }
      set
        {
        if (_bVisible != value)
          _bVisible = value;
        }
      }

    public ILength ColumnWidth
      {
      get { return _lenColumnWidth; }
      set
        {
        if (Equals(value, _lenColumnWidth) == false)
          {
          if (_ccParent != null)
            {
            // With a parent, the incoming length is converted into the parent's units before being
            // stored.
            _lenColumnWidth = LengthHelper.Convert(value, _ccParent.MeasureUnits);
            }
          else
            _lenColumnWidth = value == null ? null : (ILength)((ICloneable)value).Clone();
          }
        }
      }

    public TextType ColumnType
      {
      get { return _ctType; }
      set
        {
        if (Equals(value, _ctType) == false)
          _ctType = value;
        }
      }

    public string Format
      {
      get { return _strFormat; }
      set
        {
        if (Equals(value, _strFormat) == false)
          _strFormat = value;
        }
      }

    public string NullText
      {
      get { return _strNullText; }
      set
        {
        if (Equals(value, _strNullText) == false)
          _strNullText = value;
        }
      }

    public bool? ReadOnly
      {
      get { return _bReadOnly; }
      set
        {
        if (Equals(value, _bReadOnly) == false)
          _bReadOnly = value;
        }
      }

    public int Ordinal
      {
      get { return _nOrdinal; }
      internal set { _nOrdinal = value; }
      }

    public ILength OuputWidth
      {
      get { return _lenOutputWidth; }
      set
        {
        if (Equals(value, _lenOutputWidth) == false)
          {
          if (_ccParent != null)
            {
            _lenOutputWidth = LengthHelper.Convert(value, _ccParent.MeasureUnits);
            }
          else
            _lenOutputWidth = value == null ? null : (ILength)((ICloneable)value).Clone();
          }
        }
      }

    public bool AutoWidth
      {
      get { return _lenOutputWidth == null; }
      }

    public bool? AllowWrap
      {
      get { return _bAllowWrap; }
      set
        {
        if (Equals(value, _bAllowWrap) == false)
          _bAllowWrap = value;
        }
      }


    public HAlignment? Alignment
      {
      get { return _alAlignment; }
      set
        {
        if (Equals(value, _alAlignment) == false)
          _alAlignment = value;
        }
      }

    public bool? UseTextEditor
      {
      get { return _bUseTextEditor; }
      set
        {
        if (Equals(value, _bUseTextEditor) == false)
          _bUseTextEditor = value;
        }
      }


    /// <summary>
    /// Null for a detached column, because units belong to the parent collection.
    /// </summary>
    public IDistanceUnit MeasureUnits
      {
      get
        {
        if (_ccParent != null)
          return _ccParent.MeasureUnits;

        return null;
        }
      }

    #endregion

    #region Methods

    public double? GetColumnWidth()
      {
      // Rounds to four decimals in the stored unit; for example, 2.345678 gives 2.3457.
      return _lenColumnWidth == null ? (double?)null : Math.Round(_lenColumnWidth.Value, 4);
      }

    public void SetColumnWidth(double? dblWidth)
      {
      // The number is taken as a count of the parent's units; with no parent, or a null width, the
      // width is cleared rather than stored.
      if (_ccParent != null && dblWidth != null)
        {
        _lenColumnWidth = LengthHelper.FromUnits((double)dblWidth, _ccParent.MeasureUnits);
        return;
        }

      _lenColumnWidth = null;
      }


    public double? GetOutputWidth()
      {
      return _lenOutputWidth == null ? (double?)null : Math.Round(_lenOutputWidth.Value, 4);
      }

    public void SetOutputWidth(double? dblWidth)
      {
      if (_ccParent != null && dblWidth != null)
        {
        _lenOutputWidth = LengthHelper.FromUnits((double)dblWidth, _ccParent.MeasureUnits);
        return;
        }

      _lenOutputWidth = null;
      }


    /// <summary>
    /// For backwards compatibility convert the ColumnWidth to pixels
    /// </summary>
    /// <returns>Width in pixels</returns>
    public int ColumnWidthInPixels()
      {
      // Converts the stored length to pixels and truncates through the int cast; for example, 96.8
      // pixels gives 96.
      if (_lenColumnWidth != null)
        return (int)((Length<Pixel>.FromLength(_lenColumnWidth)).Value);

      return -1;
      }         


    public void UpdateType(TextType ctNew, bool bConfigure)
      {
      // Only a real type change stores the type and optionally reruns AutoConfigure; the same type
      // leaves all settings untouched.
      if (Equals(ctNew, _ctType) == false)
        {
        _ctType = ctNew;

        if (bConfigure)
          MigrationHelper.AutoConfigure(this, true);
        }
      }

    /// <summary>
    /// Moves this column in the parent list
    /// </summary>
    /// <param name="nAmount">Amount to move.  Positive moves up one in the index.  Negative moves down</param>
    /// <returns></returns>
    public bool MoveItem(int nAmount)
      {
      if (_ccParent != null)
        return _ccParent.MoveItem(this, nAmount);

      return false;
      }

    /// <summary>
    /// Removes this column from its list
    /// </summary>
    public void Delete()
      {
      if (_ccParent != null)
        _ccParent.Remove(this);
      }

    
    internal void ChangeUnits(IDistanceUnit distanceUnit)
      {
      // A width is converted only when its unit is a different object from distanceUnit, checked
      // by reference rather than by value.
      if (_lenColumnWidth != null && !ReferenceEquals(_lenColumnWidth.Unit, distanceUnit))
        {
        _lenColumnWidth = LengthHelper.Convert(_lenColumnWidth, distanceUnit);
        }

      if (_lenOutputWidth != null  && !ReferenceEquals(_lenOutputWidth.Unit, distanceUnit))
        {
        _lenOutputWidth = LengthHelper.Convert(_lenOutputWidth, distanceUnit);
        }
      }


    internal static TemplateColumn FromXML(TemplateColumnCollection ccParent, XmlTextReader xmlRead)
      {
      TemplateColumn col = new TemplateColumn();

      // The parent is attached before attributes are parsed because width attributes are converted
      // using ccParent.MeasureUnits.
      col._ccParent = ccParent;

      for (bool bNext = xmlRead.MoveToFirstAttribute(); bNext; bNext = xmlRead.MoveToNextAttribute())
        {
        col._SetNamedValue(ccParent, xmlRead.Name, xmlRead.Value, false);
        }

      // Auto configure template properties if missing
      MigrationHelper.AutoConfigure(col, false);

      return col;
      }


    internal static void ToXML(TemplateColumn colSource, XmlTextWriter twOut)
      {
      twOut.WriteStartElement("column");
      twOut.WriteAttributeString("namemask", colSource.NameMask);

      // Properties that always valid
      twOut.WriteAttributeString("type", colSource.ColumnType.ToString());
      twOut.WriteAttributeString("placement", colSource.Placement.ToString());
      twOut.WriteAttributeString("visible", colSource.Visible.ToString());

      if (colSource.ColumnWidth != null)
        twOut.WriteAttributeString("columnwidth", colSource.ColumnWidth.Value.ToString(CultureInfo.InvariantCulture));

      // Optional properties
      if (colSource.Format.Length > 0)
        twOut.WriteAttributeString("format", colSource.Format);

      if (colSource.NullText.Length > 0)
        twOut.WriteAttributeString("nulltext", colSource.NullText);

      if (colSource.ReadOnly == true)
        twOut.WriteAttributeString("readonly", "true");

      if (colSource.OuputWidth != null)
        twOut.WriteAttributeString("outputwidth", colSource.OuputWidth.Value.ToString(CultureInfo.InvariantCulture));

      if (colSource.AllowWrap != null)
        twOut.WriteAttributeString("allowwrap", colSource.AllowWrap == true ? "true" : "false");

      if (colSource.Alignment != null)
        twOut.WriteAttributeString("alignment", colSource.Alignment.ToString());

      if (colSource.UseTextEditor != null)
        twOut.WriteAttributeString("usetexteditor", colSource.UseTextEditor == true ? "true" : "false");

      twOut.WriteEndElement();
      }

    #endregion

    #region Implementation

    /// <summary>
    /// Matches the attribute name ignoring case. Enum.Parse failures raise ArgumentException, which
    /// is dropped when bThrow is false and leaves the field unchanged. Boolean.Parse and
    /// Double.Parse failures and unknown names raise FormatException, which this catch does not
    /// cover, so they reach the caller either way.
    /// </summary>
    private void _SetNamedValue(TemplateColumnCollection ccParent, string strName, string strValue, bool bThrow)
      {
      try
        {
        switch (strName.ToLower())
          {
          case "namemask":
            _strNameMask = MigrationHelper.CleanName(strValue);
            break;
          case "type":
            // The value string, in any letter case, is read as text; any type name that still
            // fails to parse falls back to TextType.Object instead of being dropped.
            strValue = (string.Compare("string", strValue, StringComparison.OrdinalIgnoreCase) == 0 ? "text" : strValue);

            try
              {
              _ctType = (TextType)Enum.Parse(typeof(TextType), strValue, true);
              }
            catch(Exception )
              {
              _ctType = TextType.Object;
              }
            break;
          case "placement":
            _mpPlacement = (MergePosition)Enum.Parse(typeof(MergePosition), strValue, true);
            break;
          case "visible":
            _bVisible = Boolean.Parse(strValue);
            break;
          case "columnwidth":
            _lenColumnWidth = LengthHelper.FromUnits(Double.Parse(strValue, CultureInfo.InvariantCulture), ccParent.MeasureUnits);
            break;
          case "format":
            _strFormat = strValue;
            break;
          case "nulltext":
            _strNullText = strValue;
            break;
          case "readonly":
            _bReadOnly = Boolean.Parse(strValue);
            break;
          case "outputwidth":
            _lenOutputWidth = LengthHelper.FromUnits(Double.Parse(strValue, CultureInfo.InvariantCulture), ccParent.MeasureUnits);
            break;
          case "allowwrap":
            _bAllowWrap = Boolean.Parse(strValue);
            break;
          case "alignment":
            _alAlignment = (HAlignment)Enum.Parse(typeof(HAlignment), strValue, true);
            break;
          case "usetexteditor":
            _bUseTextEditor = Boolean.Parse(strValue);
            break;

            default:
              throw new FormatException("The parameter '" + strName + "' is unknown.");
          }
        }
      catch (ArgumentException)
        {
        if (bThrow) throw;
        }
      }

    #endregion

    #region Overrides

    public override string ToString()
      {
      return NameMask;
      }


    public override bool Equals(object obj)
      {
      // Equal means the same name mask compared ordinally, so masks differing only in case are not
      // equal here even though the NameMask setter treats them as the same.
      return CompareTo(obj) == 0;
      }


    public override int GetHashCode()
      {
      // Hashes the mask alone, matching the mask-only equality above.
      return _strNameMask.GetHashCode();
      }

    #endregion

    #region Comparison

    public int CompareTo(object obj)
      {
      TemplateColumn colOb = obj as TemplateColumn;

      if (colOb != null)
        {
        return String.CompareOrdinal(_strNameMask, colOb._strNameMask);
        }

      string str = obj as string;

      if (str != null)
        {
        return String.CompareOrdinal(_strNameMask, str);
        }

      // Anything neither a column nor a string, null included, compares as -1, so Equals returns
      // false for it.
      return -1;
      }

    #endregion

    #region Enums
    /// <summary>
    /// Constants for columns placement in a new template
    /// </summary>
    public enum MergePosition
      {
      /// <summary>
      /// The default placement; the migration's ToColumnPosition maps it to ColumnPosition.Source.
      /// </summary>
      DontMove,
      TemplatePosition,
      Left,
      Right
      }
    #endregion

    }
  }
