#region using...

using System;
using System.Collections.Generic;
using System.Linq;

using WelmeLio.Core.TextTable.Shared;
using DataApp.Shared.Engine.FormatList.Interface;
using DataEdit.WPFGUI.Macro.Migration.Helper;

#endregion using...

namespace DataEdit.WPFGUI.Macro.Migration.Profiles
{
    /// <summary>
    /// Delimiter format used for clipboard and file extraction
    /// </summary>
    public class SeparatorFormat : IDelimeterDescriptor
    {
        #region Fields...

        /// <summary>
        /// What is the parent collection of SeparatorFormat
        /// </summary>
        SeparatorFormatCollection _ccParent;

        /// <summary>
        /// What is the name of the SeparatorFormat
        /// </summary>
        string _strName = string.Empty;

        /// <summary>
        /// What is the unique ID of the SeparatorFormat
        /// </summary>
        readonly uint _uintID;

        /// <summary>
        /// What was the static unique ID assigned, incremeted each ID got grabbed
        /// </summary>
        static uint s_uintColumnID;

        /// <summary>
        /// What field character how do we signify we are opening a new field, if the string is emtpy we just rely on the field separator
        /// </summary>
        string _strFieldOpen;

        /// <summary>
        /// What field character how do we signify we are closing off a field, if the string is emtpy we just rely on the field separator
        /// </summary>
        string _strFieldClose;

        /// <summary>
        /// What is the field separation character
        /// </summary>
        string _strFieldSeparate;

        /// <summary>
        /// What is the field escape character
        /// If the escape character is needed, we double the character
        /// </summary>
        string _strEscapeCharacter;

        /// <summary>
        /// Always surround every field, regardless if it requires it.
        /// When reading, ignored when written.
        /// </summary>
        CSVQuoteMode _alwaysSurround = CSVQuoteMode.Automatic;

        /// <summary>
        /// Sometimes the first row is a header
        /// </summary>
        bool _firstRowHeader;

        /// <summary>
        /// When we paste clipboard, use this format
        /// </summary>
        bool _clipboardEnable;

        /// <summary>
        /// When we paste clipboard, default to use this SeparatorFormat
        /// </summary>
        bool _clipboardDefault;

        /// <summary>
        /// When we paste or copy to clipboard, should we use the header column names
        /// </summary>
        bool _clipboardIncludeHeader;

        /// <summary>
        /// This format is used when reading a file for extraction
        /// </summary>
        bool _fileEnable;

        /// <summary>
        /// This is the list of file extension that would be connected with the extraction format. Each extension would be sepaarated by a comma (',')
        /// </summary>
        string _fileExtensions;

        /// <summary>
        /// You can execute/import a file directly
        /// </summary>
        bool _fileAssociate;

        /// <summary>
        /// What is its position in the SeparatorFormat collection
        /// </summary>
        int _nOrdinal = -1;

        #endregion Fields...

        #region Constructor...

        public SeparatorFormat(string strName)
        {
            _strName = _CleanNameCheck(strName);
            // Each new format takes a fresh ID, while a plain copy keeps its source's ID.
            _uintID = NextID();
        }

        /// <summary>
        /// This builds a named copy. All settings, including the ordinal, come from the source,
        /// then the name and ID are replaced so the copy is distinct.
        /// </summary>
        internal SeparatorFormat(string strName, SeparatorFormat colCopy)
            : this(colCopy)
        {
            _strName = _CleanNameCheck(strName);
            _uintID = NextID();
        }

        internal SeparatorFormat(SeparatorFormat colCopy)
        {
            // The ID is kept, so Clone produces an object with the same identity as its source.
            _strName = colCopy._strName;
            _uintID = colCopy._uintID;
            _strFieldOpen = colCopy._strFieldOpen;
            _strFieldClose = colCopy._strFieldClose;
            _strFieldSeparate = colCopy._strFieldSeparate;
            _strEscapeCharacter = colCopy._strEscapeCharacter;
            _alwaysSurround = colCopy._alwaysSurround;
            _firstRowHeader = colCopy._firstRowHeader;
            _clipboardEnable = colCopy._clipboardEnable;
            _clipboardDefault = colCopy._clipboardDefault;
            _clipboardIncludeHeader = colCopy._clipboardIncludeHeader;
            _fileEnable = colCopy._fileEnable;
            _fileExtensions = colCopy._fileExtensions;
            _fileAssociate = colCopy._fileAssociate;
            // The ordinal is copied as it stands and remains stale until the copy is renumbered by
            // a collection.
            _nOrdinal = colCopy._nOrdinal;
        }

        #endregion Constructor...

        #region Properties...

        /// <summary>
        /// Get the parent collection of this Separator Format.
        /// </summary>
        internal SeparatorFormatCollection Parent
        {
            get { return _ccParent; }
            set {
                _ccParent = value;
                // A detached format reports ordinal -1 so it cannot be mistaken for a list
                // position.
                if (_ccParent == null)
                    _nOrdinal = -1; 
            }
        }

        /// <summary>
        /// Unique ID for this Separator Format
        /// </summary>
        public uint ID
        { get { return _uintID; } }

        /// <summary>
        /// What is the name of the column
        /// </summary>
        public string Name
        {
            get { return _strName; }
            set
            {
                // The name is cleaned first and throws if it ends up empty. A change in case alone
                // is not applied.
                value = _CleanNameCheck(value);
                if (string.Compare(value, _strName, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    _strName = value;
                }
            }
        }

        /// <summary>
        /// What field character how do we signify we are opening a new field, if the string is emtpy we just rely on the field separator
        /// </summary>
        public string FieldOpen
        {
            get { return _strFieldOpen; }
            set {
                if (object.Equals(_strFieldOpen, value) == false)
                {
                    _strFieldOpen = value;
                }
            }
        }

        /// <summary>
        /// What field character how do we signify we are closing off a field, if the string is emtpy we just rely on the field separator
        /// </summary>
        public string FieldClose
        {
            get { return _strFieldClose; }
            set
            {
                if (object.Equals(_strFieldClose, value) == false)
                {
                    _strFieldClose = value;
                }
            }
        }

        /// <summary>
        /// What is the field separation character
        /// </summary>
        public string FieldSeparate
        {
            get { return _strFieldSeparate; }
            set
            {
                if (object.Equals(_strFieldSeparate, value) == false)
                {
                    _strFieldSeparate = value;
                }
            }
        }

        /// <summary>
        /// What is the field escape character
        /// If the escape character is needed, we double the character
        /// </summary>
        public string EscapeCharacter
        {
            get { return _strEscapeCharacter; }
            set
            {
                if (object.Equals(_strEscapeCharacter, value) == false)
                {
                    _strEscapeCharacter = value;
                }
            }
        }

        /// <summary>
        /// Always surround every field, regardless if it requires it.
        /// When reading, ignored when written.
        /// </summary>
        public CSVQuoteMode AlwaysSurround
        {
            get { return _alwaysSurround; }
            set
            {
                if (object.Equals(_alwaysSurround, value) == false)
                {
                    _alwaysSurround = value;
                }
            }
        }

        /// <summary>
        /// Sometimes the first row is a header
        /// </summary>
        public bool FirstRowHeader
        {
            get { return _firstRowHeader; }
            set
            {
                if (object.Equals(_firstRowHeader, value) == false)
                {
                    _firstRowHeader = value;
                }
            }
        }

        /// <summary>
        /// When we paste clipboard, use this format
        /// </summary>
        public bool ClipboardEnable
        {
            get { return _clipboardEnable; }
            set
            {
                if (object.Equals(_clipboardEnable, value) == false)
                {
                    _clipboardEnable = value;
                }
            }
        }

        /// <summary>
        /// When we paste clipboard, default to use this SeparatorFormat
        /// </summary>
        public bool ClipboardDefault
        {
            get { return _clipboardDefault; }
            set
            {
                if (object.Equals(_clipboardDefault, value) == false)
                {
                    // The field is set before _CheckDefault runs, so the collection's reset of the
                    // other formats skips this one by ordinal.
                    _clipboardDefault = value;
                    // Turning the flag off never touches the other formats, so a collection may
                    // have no default.
                    if (_clipboardDefault)
                        _CheckDefault();
                }
            }
        }

        /// <summary>
        /// When we paste or copy to clipboard, should we use the header column names
        /// </summary>
        public bool ClipboardIncludeHeader
        {
            get { return _clipboardIncludeHeader; }
            set
            {
                if (object.Equals(_clipboardIncludeHeader, value) == false)
                {
                    _clipboardIncludeHeader = value;
                }
            }
        }

        /// <summary>
        /// This format is used when reading a file for extraction
        /// </summary>
        public bool FileEnable
        {
            get { return _fileEnable; }
            set
            {
                if (object.Equals(_fileEnable, value) == false)
                {
                    _fileEnable = value;
                }
            }
        }

        /// <summary>
        /// This is the list of file extensions that would be connected with the extraction format. Each extension would be sepaarated by a comma (',')
        /// </summary>
        public string FileExtensions
        {
            get { return _fileExtensions; }
            set
            {
                // The value is cleaned before comparing, so equivalent input that cleans to the
                // same text is not treated as a change.
                value = MigrationHelper.CleanExtension(value);
                if (object.Equals(_fileExtensions, value) == false)
                {
                    _fileExtensions = value;
                }
            }
        }

        /// <summary>
        /// You can execute/import a file directly
        /// </summary>
        public bool FileAssociate
        {
            get { return _fileAssociate; }
            set
            {
                if (object.Equals(_fileAssociate, value) == false)
                {
                    _fileAssociate = value;
                }
            }
        }

        /// <summary>
        /// What is the sorting ordinal
        /// </summary>
        public int Ordinal
        {
            get { return _nOrdinal; }
            internal set { _nOrdinal = value; }
        }

        #endregion Properties...

        #region Methods...

        /// <summary>
        /// Get the display name including whether a header is used
        /// </summary>
        /// <returns></returns>
        public string MakeDisplayName()
        {
            System.Text.StringBuilder sbValue = new System.Text.StringBuilder();
            sbValue.Append(_strName);
            if (_clipboardIncludeHeader)
                sbValue.Append(" (header)");
            else
                sbValue.Append(" (no header)");

            return sbValue.ToString();
        }

        /// <summary>
        /// Is the SeparatorFormat valid to be used
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            // A separator is the only required setting. Open, close and escape may be empty.
            if (string.IsNullOrEmpty(_strFieldSeparate))
                return false;

            return true;
        }

        /// <summary>
        /// Move the position of the item
        /// </summary>
        /// <param name="nPos"></param>
        /// <returns></returns>
        public bool MoveTo(int nPos)
        {
            if (_ccParent != null)
                return _ccParent.MoveTo(this, nPos);

            return false;
        }

        /// <summary>
        /// Move the position of the item
        /// </summary>
        /// <param name="nAmount"></param>
        /// <returns></returns>
        public bool MoveItem(int nAmount)
        {
            if (_ccParent != null)
                return _ccParent.MoveItem(this, nAmount);

            return false;
        }

        /// <summary>
        /// Delete the SeparatorFormat from the parent collection
        /// </summary>
        public void Delete()
        {
            if (_ccParent != null)
                _ccParent.Remove(this);
        }

        /// <summary>
        /// Get the Decoded tokens used to parse strings extraction
        /// </summary>
        /// <returns></returns>
        public DelimeterSet ToTokens()
        {
            // The stored strings are decoded into the token set used for parsing.
            return new DelimeterSet
            {
                FieldOpen = DelimeterSet.DecodeChar(_strFieldOpen),
                FieldClose = DelimeterSet.DecodeChar(_strFieldClose),
                FieldSeparate = DelimeterSet.DecodeChar(_strFieldSeparate),
                EscapeCharacter = DelimeterSet.DecodeChar(_strEscapeCharacter),
            };
        }

        /// <summary>
        /// Clone this SeparatorFormat
        /// </summary>
        /// <returns></returns>
        public SeparatorFormat Clone()
        {
            return new SeparatorFormat(this);
        }

        /// <summary>
        /// Reset all same persisted settings back to thier default state but keep the id and name
        /// </summary>
        public void Reset()
        {
            // The name, ID, ordinal and parent are left untouched. The separator defaults to a
            // tab, so a reset format always passes IsValid.
            _strFieldOpen = string.Empty;
            _strFieldClose = string.Empty;
            _strFieldSeparate = "\t";
            _strEscapeCharacter = string.Empty;
            _alwaysSurround = CSVQuoteMode.Automatic;
            _firstRowHeader = true;
            _clipboardEnable = true;
            _clipboardDefault = false;
            _clipboardIncludeHeader = true;
            _fileEnable = false;
            _fileExtensions = string.Empty;
            _fileAssociate = false;
        }

        /// <summary>
        /// Does the SeparatorFormat have the specified extension against it.
        /// </summary>
        /// <param name="strExtension"></param>
        /// <returns></returns>
        public bool HasExtension(string strExtension)
        {
            return GetExtensions().Any(item => string.Equals(item, strExtension, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Enumerate through all of the associated Extensions.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetExtensions()
        {
            if (string.IsNullOrEmpty(_fileExtensions) == false)
            {
                // Empty entries are dropped, so "csv,,txt" yields csv and txt. Entries are not
                // trimmed here.
                foreach (string item in _fileExtensions.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    yield return item;
            }
        }

        /// <summary>
        /// Provide a string of the current values as human readable.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Name;
        }
        #endregion Methods...

        #region Support Methods...

        /// <summary>
        /// Force the clipboard settings
        /// </summary>
        void _CheckDefault()
        {
            if (_ccParent == null)
                return;

            // This passes its own ordinal, so a detached or stale ordinal would clear the wrong
            // format or none.
            _ccParent.CheckDefault(_nOrdinal);
        }

        /// <summary>
        /// Clean up the new name and make sure it is not empty.
        /// </summary>
        /// <param name="newName"></param>
        string _CleanNameCheck(string newName)
        {
            newName = MigrationHelper.CleanName(newName);
            if (string.IsNullOrEmpty(newName))
                throw new ArgumentNullException("The SeparatorFormat name cannot be empty.");
            return newName;
        }

        /// <summary>
        /// Generate a unique ID for this SeparatorFormat
        /// </summary>
        /// <returns></returns>
        static uint NextID()
        {
            // The lock makes increment-and-return atomic across threads, so no two formats share
            // an ID. IDs start at zero and wrap after uint.MaxValue.
            lock (typeof(SeparatorFormat))
            {
                return s_uintColumnID++;
            }            
        }

        #endregion Support Methods...
    }
}
