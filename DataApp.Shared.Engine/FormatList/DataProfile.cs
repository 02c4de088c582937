using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace DataApp.Shared.Engine.FormatList
{
    /// <summary>
    /// A named text format: its delimiters (as text, e.g. "," or "Tab"), header and quoting
    /// choices, whether it serves files (and for which extensions, separated by ';' or ',') and
    /// whether it serves the clipboard.
    /// </summary>
    public class DataProfile : INotifyPropertyChanged
    {
        private Guid _id = Guid.NewGuid();
        private string _name = string.Empty;
        private string _fieldOpen = string.Empty;
        private string _fieldClose = string.Empty;
        private string _fieldSeparate = string.Empty;
        private string _escapeCharacter = string.Empty;
        private bool _firstRowHeader = true;
        private bool _alwaysSurround;
        private bool _fileEnable = true;
        private string _fileExtensions = string.Empty;
        private bool _fileAssociate;
        private bool _clipboardEnable;
        private bool _clipboardDefault;
        private bool _clipboardIncludeHeader = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public DataProfile()
        {
        }

        public DataProfile(DataProfile profileCopy)
        {
            _id = profileCopy._id;
            _name = profileCopy._name;
            _fieldOpen = profileCopy._fieldOpen;
            _fieldClose = profileCopy._fieldClose;
            _fieldSeparate = profileCopy._fieldSeparate;
            _escapeCharacter = profileCopy._escapeCharacter;
            _firstRowHeader = profileCopy._firstRowHeader;
            _alwaysSurround = profileCopy._alwaysSurround;
            _fileEnable = profileCopy._fileEnable;
            _fileExtensions = profileCopy._fileExtensions;
            _fileAssociate = profileCopy._fileAssociate;
            _clipboardEnable = profileCopy._clipboardEnable;
            _clipboardDefault = profileCopy._clipboardDefault;
            _clipboardIncludeHeader = profileCopy._clipboardIncludeHeader;
        }

        public Guid ID { get => _id; set => Set(ref _id, value); }
        public string Name { get => _name; set => Set(ref _name, value ?? string.Empty); }
        public string FieldOpen { get => _fieldOpen; set => Set(ref _fieldOpen, value ?? string.Empty); }
        public string FieldClose { get => _fieldClose; set => Set(ref _fieldClose, value ?? string.Empty); }
        public string FieldSeparate { get => _fieldSeparate; set => Set(ref _fieldSeparate, value ?? string.Empty); }
        public string EscapeCharacter { get => _escapeCharacter; set => Set(ref _escapeCharacter, value ?? string.Empty); }
        public bool FirstRowHeader { get => _firstRowHeader; set => Set(ref _firstRowHeader, value); }
        public bool AlwaysSurround { get => _alwaysSurround; set => Set(ref _alwaysSurround, value); }
        public bool FileEnable { get => _fileEnable; set => Set(ref _fileEnable, value); }
        public string FileExtensions { get => _fileExtensions; set => Set(ref _fileExtensions, value ?? string.Empty); }
        public bool FileAssociate { get => _fileAssociate; set => Set(ref _fileAssociate, value); }
        public bool ClipboardEnable { get => _clipboardEnable; set => Set(ref _clipboardEnable, value); }
        public bool ClipboardDefault { get => _clipboardDefault; set => Set(ref _clipboardDefault, value); }
        public bool ClipboardIncludeHeader { get => _clipboardIncludeHeader; set => Set(ref _clipboardIncludeHeader, value); }

        [XmlIgnore]
        public string DisplayName => _name;

        /// <summary>
        /// The name with the file extensions, e.g. "CSV (csv, txt)".
        /// </summary>
        [XmlIgnore]
        public string DisplayNameFile => Extensions.Length == 0 ? _name : $"{_name} ({string.Join(", ", Extensions)})";

        [XmlIgnore]
        public string DisplayNameClipboard => _name;

        /// <summary>
        /// The file extensions in lower case, without dots or blanks.
        /// </summary>
        [XmlIgnore]
        public string[] Extensions => _fileExtensions
            .Split(new[] { ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(ext => ext.Trim().TrimStart('*').TrimStart('.').ToLowerInvariant())
            .Where(ext => ext.Length > 0)
            .ToArray();

        /// <summary>
        /// The file extensions, as Extensions gives them.
        /// </summary>
        public IEnumerable<string> GetExtensions()
        {
            return Extensions;
        }

        /// <summary>
        /// A profile needs a name and a field separator.
        /// </summary>
        public bool IsValid()
        {
            return !string.IsNullOrWhiteSpace(_name) && !string.IsNullOrEmpty(_fieldSeparate);
        }

        /// <summary>
        /// True when both profiles read and write text the same way (delimiters, header, quoting).
        /// </summary>
        public bool EqualsProfile(DataProfile other)
        {
            return other != null
                && string.Equals(_fieldOpen, other._fieldOpen)
                && string.Equals(_fieldClose, other._fieldClose)
                && string.Equals(_fieldSeparate, other._fieldSeparate)
                && string.Equals(_escapeCharacter, other._escapeCharacter)
                && _firstRowHeader == other._firstRowHeader
                && _alwaysSurround == other._alwaysSurround;
        }

        /// <summary>
        /// True when the descriptor reads and writes text as this profile does (delimiters and header).
        /// </summary>
        public bool EqualsProfile(Interface.IDelimeterDescriptor other)
        {
            return other != null
                && string.Equals(_fieldOpen, other.FieldOpen)
                && string.Equals(_fieldClose, other.FieldClose)
                && string.Equals(_fieldSeparate, other.FieldSeparate)
                && string.Equals(_escapeCharacter, other.EscapeCharacter)
                && _firstRowHeader == other.FirstRowHeader;
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            // The lists show DisplayNameFile, made of the name and the extensions.
            if (propertyName == nameof(Name) || propertyName == nameof(FileExtensions))
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DisplayNameFile)));
        }
    }
}
