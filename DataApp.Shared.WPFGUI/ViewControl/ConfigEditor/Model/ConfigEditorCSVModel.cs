using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.FormatList.Interface;
using WelmeLio.Core.Common;
using WelmeLio.Core.Text.Helper.TextFile;
using WelmeLio.Core.TextTable.Shared;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model
{
    /// <summary>
    /// Edits the format of delimited text: the quote, separator and escape characters (as text,
    /// a tab as "\t"), the header row, quoting and encoding. It is set from a configuration and
    /// gives one back, and tells how it differs from a configuration for reading and for writing.
    /// </summary>
    public class ConfigEditorCSVModel : NotificationObject, IDelimeterDescriptor
    {
        private string _fieldOpen = "\"";
        private string _fieldClose = "\"";
        private string _fieldSeparate = ",";
        private string _escapeCharacter = "\"";
        private bool _firstRowHeader = true;
        private bool _alwaysSurround;
        private TextFileEncoding.EncodingSupported _encoding;

        public string FieldOpen
        {
            get => _fieldOpen;
            set => SetAndNotify(ref _fieldOpen, value ?? string.Empty);
        }

        public string FieldClose
        {
            get => _fieldClose;
            set => SetAndNotify(ref _fieldClose, value ?? string.Empty);
        }

        public string FieldSeparate
        {
            get => _fieldSeparate;
            set => SetAndNotify(ref _fieldSeparate, value ?? string.Empty);
        }

        public string EscapeCharacter
        {
            get => _escapeCharacter;
            set => SetAndNotify(ref _escapeCharacter, value ?? string.Empty);
        }

        public bool FirstRowHeader
        {
            get => _firstRowHeader;
            set => SetAndNotify(ref _firstRowHeader, value);
        }

        public bool AlwaysSurround
        {
            get => _alwaysSurround;
            set => SetAndNotify(ref _alwaysSurround, value);
        }

        public TextFileEncoding.EncodingSupported Encoding
        {
            get => _encoding;
            set => SetAndNotify(ref _encoding, value);
        }

        /// <summary>Takes the values of a delimited text configuration; others leave it as it is.</summary>
        public void SetFrom(IConfiguration configuration)
        {
            if (configuration is not ConfigurationCSV csv)
            {
                return;
            }

            DelimeterSet delimeters = csv.Delimeters ?? DelimeterSet.CreateCSV();
            FieldOpen = DelimeterSet.EncodeChar(delimeters.FieldOpen);
            FieldClose = DelimeterSet.EncodeChar(delimeters.FieldClose);
            FieldSeparate = DelimeterSet.EncodeChar(delimeters.FieldSeparate);
            EscapeCharacter = DelimeterSet.EncodeChar(delimeters.EscapeCharacter);
            FirstRowHeader = csv.HasHeader;
            AlwaysSurround = csv.AlwaysSurround;
            Encoding = csv.Encoding;
        }

        /// <summary>A new delimited text configuration with the values edited.</summary>
        public ConfigurationCSV ToConfiguration()
        {
            var configuration = new ConfigurationCSV();
            Apply(configuration);
            return configuration;
        }

        /// <summary>
        /// Puts the values edited into a delimited text configuration: a copy of it when asked,
        /// else the configuration itself. Any other configuration gives a new one.
        /// </summary>
        public IConfiguration CopyTo(IConfiguration configuration, bool copyTarget)
        {
            if (configuration is not ConfigurationCSV csv)
            {
                return ToConfiguration();
            }

            ConfigurationCSV target = copyTarget ? (ConfigurationCSV)csv.Clone() : csv;
            Apply(target);
            return target;
        }

        /// <summary>
        /// Tells whether reading with the values edited differs from the configuration (the
        /// characters, header or encoding), and whether writing does (those, or the quoting).
        /// </summary>
        public void Differences(IConfiguration configuration, ref bool diffLoad, ref bool diffExport)
        {
            if (configuration is not ConfigurationCSV csv)
            {
                diffLoad = true;
                diffExport = true;
                return;
            }

            DelimeterSet delimeters = csv.Delimeters ?? DelimeterSet.CreateCSV();
            bool read = FieldOpen != DelimeterSet.EncodeChar(delimeters.FieldOpen)
                || FieldClose != DelimeterSet.EncodeChar(delimeters.FieldClose)
                || FieldSeparate != DelimeterSet.EncodeChar(delimeters.FieldSeparate)
                || EscapeCharacter != DelimeterSet.EncodeChar(delimeters.EscapeCharacter)
                || FirstRowHeader != csv.HasHeader
                || Encoding != csv.Encoding;

            diffLoad = read;
            diffExport = read || AlwaysSurround != csv.AlwaysSurround;
        }

        private void Apply(ConfigurationCSV configuration)
        {
            configuration.Delimeters = new DelimeterSet()
            {
                FieldOpen = DelimeterSet.DecodeChar(FieldOpen),
                FieldClose = DelimeterSet.DecodeChar(FieldClose),
                FieldSeparate = DelimeterSet.DecodeChar(FieldSeparate),
                EscapeCharacter = DelimeterSet.DecodeChar(EscapeCharacter)
            };
            configuration.HasHeader = FirstRowHeader;
            configuration.AlwaysSurround = AlwaysSurround;
            configuration.Encoding = Encoding;
        }
    }
}
