/*
 * Stores the four characters that shape delimited text for a definition element: field open and
 * close marks, the separator and the escape character. The public string properties convert
 * between those characters and editable text through DecodeChar and EncodeChar, so control
 * characters appear as words such as Tab. Each setter acts only when the decoded character differs
 * from the stored one, and it wraps the change in before, property-changed and after
 * notifications. The char properties give the raw values and are excluded from XML serialization.
 */
using System;
using System.Globalization;
using WelmeLio.Core.TextTable.Shared;
using System.Xml.Serialization;
using DataTools.Engine.Operation.Interface;

namespace DataTools.Engine.Operation.Definition.Shared;

public abstract class DelimitersRule : OperationElement_Base
{
    #region Fields

    private char _fieldOpen;
    private char _fieldClose;
    private char _fieldSeparate;
    private char _escapeCharacter;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Copies the four raw characters directly, so no string conversion or notification takes
    /// place.
    /// </summary>
    protected DelimitersRule(IOperationDefinitionElement ruleElement, DelimitersRule delimetersCopy) : base(ruleElement)
    {
        _fieldOpen = delimetersCopy._fieldOpen;
        _fieldClose = delimetersCopy._fieldClose;
        _fieldSeparate = delimetersCopy._fieldSeparate;
        _escapeCharacter = delimetersCopy._escapeCharacter;
    }

    protected DelimitersRule(IOperationDefinitionElement ruleElement, DelimeterSet tokenSet) : base(ruleElement)
    {
        _fieldOpen = tokenSet.FieldOpen;
        _fieldClose = tokenSet.FieldClose;
        _fieldSeparate = tokenSet.FieldSeparate;
        _escapeCharacter = tokenSet.EscapeCharacter;
    }

    #endregion Constructors
    #region Properties

    public string FieldOpen
    {
        get { return EncodeChar(_fieldOpen); }
        set
        {
            // Decoding first means that equivalent spellings, such as "tab" and "Tab", do not
            // count as a change.
            char cSet = DecodeChar(value);

            if (cSet != _fieldOpen)
            {
                // The before notice carries the old encoded value and the after notice the new
                // one, because FieldOpen is read on each side of the assignment.
                NotifyBeforeChange("FieldOpen", FieldOpen);
                _fieldOpen = cSet;
                RaisePropertyChanged("FieldOpen");
                NotifyAfterChange("FieldOpen", FieldOpen);
            }
        }
    }

    public string FieldClose
    {
        get { return EncodeChar(_fieldClose); }
        set
        {
            char cSet = DecodeChar(value);

            if (cSet != _fieldClose)
            {
                NotifyBeforeChange("FieldClose", FieldClose);
                _fieldClose = cSet;
                RaisePropertyChanged("FieldClose");
                NotifyAfterChange("FieldClose", FieldClose);
            }
        }
    }

    public string FieldSeparate
    {
        get { return EncodeChar(_fieldSeparate); }
        set
        {
            char cSet = DecodeChar(value);

            if (cSet != _fieldSeparate)
            {
                NotifyBeforeChange("FieldSeparate", FieldSeparate);
                _fieldSeparate = cSet;
                RaisePropertyChanged("FieldSeparate");
                NotifyAfterChange("FieldSeparate", FieldSeparate);
            }
        }
    }

    public string EscapeCharacter
    {
        get { return EncodeChar(_escapeCharacter); }
        set
        {
            char cSet = DecodeChar(value);

            if (cSet != _escapeCharacter)
            {
                NotifyBeforeChange("EscapeCharacter", EscapeCharacter);
                _escapeCharacter = cSet;
                RaisePropertyChanged("EscapeCharacter");
                NotifyAfterChange("EscapeCharacter", EscapeCharacter);
            }
        }
    }

    [XmlIgnore]
    public char FieldOpenChar => _fieldOpen;

    [XmlIgnore]
    public char FieldCloseChar => _fieldClose;

    [XmlIgnore]
    public char FieldSeparateChar => _fieldSeparate;

    [XmlIgnore]
    public char EscapeCharacterChar => _escapeCharacter;
    #endregion Properties

    #region Methods

    /// <summary>
    /// Maps text to a character. Null, empty and "none" give character 0, and the keywords cr, nl,
    /// tab and space give 13, 10, 9 and 32 in any case and with surrounding blanks ignored. Any
    /// other text gives its first character, so ";" gives ';' and "abc" gives 'a'.
    /// </summary>
    public static char DecodeChar(string strValue)
    {
        if (string.IsNullOrEmpty(strValue))
        {
            return (char)0;
        }

        switch (strValue.Trim().ToLower())
        {
            case "none":
                return (char)0;

            case "cr":
                return (char)13;

            case "nl":
                return (char)10;

            case "tab":
                return (char)9;

            case "space":
                return (char)32;

            default:
                return strValue[0];
        }
    }

    /// <summary>
    /// Inverse of DecodeChar for the keyword characters: 9 gives "Tab", which decodes back to 9.
    /// Character 0 gives an empty string, which DecodeChar also turns back into 0.
    /// </summary>
    public static string EncodeChar(char cValue)
    {
        if (cValue == (char)0)
        {
            return string.Empty;
        }

        switch (cValue)
        {
            case (char)13:
                return "CR";

            case (char)10:
                return "NL";

            case (char)9:
                return "Tab";

            case (char)32:
                return "Space";

            default:
                return cValue.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A set counts only when it is not null and has a non-zero separator; the other three
    /// characters may be 0.
    /// </summary>
    public static bool IsMinimum(DelimeterSet? taCheck)
    {
        if (taCheck is null)
            return false;
        return taCheck.FieldSeparate is not '\0';
    }

    /// <summary>
    /// Sets each character to 0 through its property, so each one that was not already 0 raises its
    /// notifications.
    /// </summary>
    public void Clear()
    {
        FieldOpen = string.Empty;
        FieldClose = string.Empty;
        FieldSeparate = string.Empty;
        EscapeCharacter = string.Empty;
    }
    #endregion Methods
}
