/*
 * Delimiter settings used by source and output rules. Four characters are stored as chars but
 * exposed as strings through EncodeChar and DecodeChar, which use words for control characters and
 * an empty string for none. Each rule reports its changes to the root definition found through its
 * owning element, so the root raises events and refreshes whether the definition can run. Both
 * subclasses start from DelimeterSet.CreateCSV. The output rule adds options for writing, and the
 * source rule adds options for reading, with range clamping.
 */
using DataTools.Engine.Helper;
using DataTools.Engine.Operation.Interface;
using WelmeLio.Core.Common;
using WelmeLio.Core.Text.TextFile.TextFileEncoding;
using WelmeLio.Core.TextTable.Shared;
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace DataTools.Engine.Operation.Definition.Shared
{

    public abstract class DelimetersRule : NotificationObject, IOperationDefinitionElement
    {
        /// <summary>
        /// Owning element. Parent returns it, and change notifications locate the root through it.
        /// </summary>
        private readonly IOperationDefinitionElement _ruleElement;
        /// <summary>
        /// The character '\0' means no character is set, for this field and the three below.
        /// </summary>
        private char _fieldOpen;
        private char _fieldClose;
        private char _fieldSeparate;
        private char _escapeCharacter;

        /// <summary>
        /// Copies the characters but takes a new owner, so a cloned rule reports to the definition
        /// it now belongs to.
        /// </summary>
        protected DelimetersRule(IOperationDefinitionElement ruleElement, DelimetersRule delimetersCopy)
        {
            _ruleElement = ruleElement;
            _fieldOpen = delimetersCopy._fieldOpen;
            _fieldClose = delimetersCopy._fieldClose;
            _fieldSeparate = delimetersCopy._fieldSeparate;
            _escapeCharacter = delimetersCopy._escapeCharacter;
        }

        /// <summary>
        /// Takes initial characters from a delimiter set, such as the CSV defaults the subclasses
        /// pass in.
        /// </summary>
        protected DelimetersRule(IOperationDefinitionElement ruleElement, DelimeterSet tokenSet)
        {
            _ruleElement = ruleElement;
            _fieldOpen = tokenSet.FieldOpen;
            _fieldClose = tokenSet.FieldClose;
            _fieldSeparate = tokenSet.FieldSeparate;
            _escapeCharacter = tokenSet.EscapeCharacter;
        }



        public IOperationDefinitionElement Parent
        {
            get { return _ruleElement; }
        }

        /// <summary>
        /// String view of the open character. Because the setter compares decoded characters, "tab"
        /// and "Tab" both become a tab character and raise nothing if a tab is already set. On a
        /// change, the order is: before-change notification with the old text, store the new
        /// character, PropertyChanged, then after-change notification.
        /// </summary>
        public string FieldOpen
        {
            get { return EncodeChar(_fieldOpen); }
            set
            {
                var tokenCharNew = DecodeChar(value);
                if (tokenCharNew != _fieldOpen)
                {
                    // Reading FieldOpen here still gives the old text, because the field is
                    // assigned on the next step.
                    NotifyBeforeChange(nameof(FieldOpen), FieldOpen);
                    _fieldOpen = tokenCharNew;
                    RaisePropertyChanged(nameof(FieldOpen));
                    NotifyAfterChange(nameof(FieldOpen), FieldOpen);
                }
            }
        }

        /// <summary>
        /// Same decode, compare and notify sequence as FieldOpen, applied to the close character.
        /// </summary>
        public string FieldClose
        {
            get { return EncodeChar(_fieldClose); }
            set
            {
                var tokenCharNew = DecodeChar(value);
                if (tokenCharNew != _fieldClose)
                {
                    NotifyBeforeChange(nameof(FieldClose), FieldClose);
                    _fieldClose = tokenCharNew;
                    RaisePropertyChanged(nameof(FieldClose));
                    NotifyAfterChange(nameof(FieldClose), FieldClose);
                }
            }
        }

        /// <summary>
        /// Same sequence for the separator. IsMinimum checks a delimiter set's separator for '\0'.
        /// </summary>
        public string FieldSeparate
        {
            get { return EncodeChar(_fieldSeparate); }
            set
            {
                var tokenCharNew = DecodeChar(value);
                if (tokenCharNew != _fieldSeparate)
                {
                    NotifyBeforeChange(nameof(FieldSeparate), FieldSeparate);
                    _fieldSeparate = tokenCharNew;
                    RaisePropertyChanged(nameof(FieldSeparate));
                    NotifyAfterChange(nameof(FieldSeparate), FieldSeparate);
                }
            }
        }

        /// <summary>
        /// Same sequence for the escape character; an empty string or "none" sets it to '\0'.
        /// </summary>
        public string EscapeCharacter
        {
            get { return EncodeChar(_escapeCharacter); }
            set
            {
                var tokenCharNew = DecodeChar(value);
                if (tokenCharNew != _escapeCharacter)
                {
                    NotifyBeforeChange(nameof(EscapeCharacter), EscapeCharacter);
                    _escapeCharacter = tokenCharNew;
                    RaisePropertyChanged(nameof(EscapeCharacter));
                    NotifyAfterChange(nameof(EscapeCharacter), EscapeCharacter);
                }
            }
        }

        /// <summary>
        /// Raw characters for callers that need a char. They are left out of XML, so only the
        /// string forms are serialized.
        /// </summary>
        [XmlIgnore]
        public char FieldOpenChar { get { return _fieldOpen; } }
        [XmlIgnore]
        public char FieldCloseChar { get { return _fieldClose; } }
        [XmlIgnore]
        public char FieldSeparateChar { get { return _fieldSeparate; } }
        [XmlIgnore]
        public char EscapeCharacterChar { get { return _escapeCharacter; } }

        /// <summary>
        /// Null or empty input gives '\0'. Otherwise the trimmed, lower-cased text is matched
        /// against the words none, cr, nl, tab and space. If no word matches, the first character
        /// of the untrimmed input is returned. Examples: "Tab" gives '\t', ";;" gives ';', and " ;"
        /// gives a space, because the trimmed ";" matches no word and character 0 is the space.
        /// </summary>
        public static char DecodeChar(string strValue)
        {
            if (string.IsNullOrEmpty(strValue))
                return '\0';

            switch (strValue.Trim().ToLower())
            {
                case "none":
                    return '\0';
                case "cr":
                    return '\r';
                case "nl":
                    return '\n';
                case "tab":
                    return '\t';
                case "space":
                    return ' ';
            }

            return strValue[0];
        }

        /// <summary>
        /// Reverses DecodeChar: '\0' gives an empty string, four characters map to words, and any
        /// other character is returned as itself. For example, '\t' gives "Tab", which DecodeChar
        /// turns back into '\t'.
        /// </summary>
        public static string EncodeChar(char cValue)
        {
            if (cValue == '\0')
                return string.Empty;

            switch (cValue)
            {
                case '\r':
                    return "CR";
                case '\n':
                    return "NL";
                case '\t':
                    return "Tab";
                case ' ':
                    return "Space";
            }

            return cValue.ToString(CultureInfo.InvariantCulture);

        }

        /// <summary>
        /// A null set fails. Otherwise only a separator is required; the open, close and escape
        /// characters may all be '\0'.
        /// </summary>
        public static bool IsMinimum(DelimeterSet taCheck)
        {
            if (taCheck == null)
                return false;
            return taCheck.FieldSeparate != '\0';
        }

        /// <summary>
        /// Each setter decodes the empty string to '\0', so every character that was set raises its
        /// own pair of notifications.
        /// </summary>
        public void Clear()
        {
            FieldOpen = string.Empty;
            FieldClose = string.Empty;
            FieldSeparate = string.Empty;
            EscapeCharacter = string.Empty;
        }

        #region Set and Notify

        protected void NotifyBeforeChange(string propertyName, object oldValue)
        {
            // When no root is found, the change is stored without notifying anyone.
            _ruleElement.GetRootElement()?.OnValueChanging(this, propertyName, oldValue);
        }

        protected void NotifyAfterChange(string propertyName, object newValue)
        {
            _ruleElement.GetRootElement()?.OnValueChanged(this, propertyName);
        }

        #endregion

    }

    /// <summary>
    /// Options for writing delimited output. Fields start with no forced quoting, skipped lines
    /// dropped, the source encoding used, and UTF-8 as the fallback encoding.
    /// </summary>
    public class DelimetersOutputRule : DelimetersRule
    {
        private bool _alwaysSurroundField = false;
        private bool _keepSkippedLines = false;
        private bool _useSourceEncoding = true;
        private EncodingSupported _fileEncoding = EncodingSupported.UTF8;
        private string _encodingSpecific = string.Empty;

        /// <summary>
        /// Public constructor that starts from the CSV delimiter defaults.
        /// </summary>
        public DelimetersOutputRule(IOperationDefinitionElement ruleElement)
            : base(ruleElement, DelimeterSet.CreateCSV())
        { }

        /// <summary>
        /// Copies the inherited characters and all five output options, and binds them to the new
        /// owner.
        /// </summary>
        internal DelimetersOutputRule(IOperationDefinitionElement ruleElement, DelimetersOutputRule delimetersCopy)
            : base(ruleElement, delimetersCopy)
        {
            _alwaysSurroundField = delimetersCopy._alwaysSurroundField;
            _keepSkippedLines = delimetersCopy._keepSkippedLines;
            _useSourceEncoding = delimetersCopy._useSourceEncoding;
            _fileEncoding = delimetersCopy._fileEncoding;
            _encodingSpecific = delimetersCopy._encodingSpecific;
        }

        public bool AlwaysSurroundField
        {
            get { return _alwaysSurroundField; }
            set
            {
                // These setters pass both callbacks, so each change raises a Changing and a
                // Changed event on the root, and the Changed event clears its executable cache.
                SetAndNotifyChanging(ref _alwaysSurroundField, value, nameof(AlwaysSurroundField), NotifyBeforeChange, NotifyAfterChange);
            }
        }

        public bool KeepSkippedLines
        {
            get { return _keepSkippedLines; }
            set
            {
                SetAndNotifyChanging(ref _keepSkippedLines, value, nameof(KeepSkippedLines), NotifyBeforeChange, NotifyAfterChange);
            }
        }

        public bool UseSourceEncoding
        {
            get { return _useSourceEncoding; }
            set
            {
                SetAndNotifyChanging(ref _useSourceEncoding, value, nameof(UseSourceEncoding), NotifyBeforeChange, NotifyAfterChange);
            }
        }

        public EncodingSupported Encoding
        {
            get { return _fileEncoding; }
            set
            {
                SetAndNotifyChanging(ref _fileEncoding, value, nameof(Encoding), NotifyBeforeChange, NotifyAfterChange);
            }
        }

        public string EncodingSpecific
        {
            get { return _encodingSpecific; }
            set
            {
                SetAndNotifyChanging(ref _encodingSpecific, value, nameof(EncodingSpecific), NotifyBeforeChange, NotifyAfterChange);
            }
        }
    }

    /// <summary>
    /// Options for reading delimited input: lines to skip before data, header handling, maximum
    /// cell size, and an optional encoding.
    /// </summary>
    public class DelimetersSourceRule : DelimetersRule
    {
        private int _linesToSkip = 0;
        /// <summary>
        /// Nullable and starts as null.
        /// </summary>
        private EncodingSupported? _fileEncoding = null;
        private bool _firstRowIsHeader = true;
        /// <summary>
        /// Starts at 128, inside the range the MaxCellSize setter enforces.
        /// </summary>
        private int _maxCellSize = 128;

        internal DelimetersSourceRule(IOperationDefinitionElement ruleElement) : base(ruleElement, DelimeterSet.CreateCSV())
        { }

        internal DelimetersSourceRule(IOperationDefinitionElement ruleElement, DelimetersSourceRule delimetersCopy)
            : base(ruleElement, delimetersCopy)
        {
            _linesToSkip = delimetersCopy._linesToSkip;
            _firstRowIsHeader = delimetersCopy._firstRowIsHeader;
            _maxCellSize = delimetersCopy._maxCellSize;
            _fileEncoding = delimetersCopy._fileEncoding;
        }

        public int LinesToSkip
        {
            get { return _linesToSkip; }
            set
            {
                // Clamped to 0 through 100 before storing. For example, -5 becomes 0 and 250
                // becomes 100.
                value = Math.Max(0, value);
                value = Math.Min(100, value);
                SetAndNotifyChanging(ref _linesToSkip, value, nameof(LinesToSkip), NotifyBeforeChange, NotifyAfterChange);
            }
        }

        public bool FirstRowIsHeader
        {
            get { return _firstRowIsHeader; }
            set
            {
                SetAndNotifyChanging(ref _firstRowIsHeader, value, nameof(FirstRowIsHeader), NotifyBeforeChange, NotifyAfterChange);
            }
        }

        public int MaxCellSize
        {
            get { return _maxCellSize; }
            set
            {
                // Clamped to 1 through 1024. For example, 0 becomes 1 and 4096 becomes 1024.
                value = Math.Max(1, value);
                value = Math.Min(1024, value);
                SetAndNotifyChanging(ref _maxCellSize, value, nameof(MaxCellSize), NotifyBeforeChange, NotifyAfterChange);
            }
        }

        public EncodingSupported? Encoding
        {
            get { return _fileEncoding; }
            set
            {
                SetAndNotifyChanging(ref _fileEncoding, value, nameof(Encoding), NotifyBeforeChange, NotifyAfterChange);
            }
        }

    }

}
