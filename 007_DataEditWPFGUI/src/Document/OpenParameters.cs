using WelmeLio.ApplicationCore.Boot.Local;
using WelmeLio.Core.Text.Helper.TextFile;
using WelmeLio.Core.TextTable.Shared;

namespace DataEdit.WPFGUI.Document
    {
    /// <summary>Class that handles the parameters for opening a file.</summary>
    public class OpenParameters
        {
        private readonly string _strFileName;
        private DelimeterSet _tokenSet;
        private bool? _bHasHeader;
        private TextFileEncoding.EncodingSupported? _encDocument;

        /// <summary>Initializes a new instance of the <see cref="OpenParameters" /> class.</summary>
        /// <param name="strFileName">Filename of file name.</param>
        public OpenParameters(string strFileName)
            {
            _strFileName = strFileName;
            }

        /// <summary>Initializes the <see cref="OpenParameters" /> class by copying and the command line.</summary>
        /// <param name="strFileName">Filename of file name.</param>
        /// <param name="cmdLineParsed">Options for controlling the command line.</param>
        public OpenParameters(string strFileName, CommandLineParsed cmdLineParsed)
            {
            _strFileName = strFileName;
            if (cmdLineParsed != null)
                UpdateFromCommandLine(cmdLineParsed);
            }

        /// <summary>Updates the format.</summary>
        /// <param name="cmdLineParsed">Options for controlling the command line.</param>
        public void UpdateFromCommandLine(CommandLineParsed cmdLineParsed)
            {
            TextFileEncoding.EncodingSupported encSupport;
            // Option keys are case-insensitive; unknown keys are ignored and a later duplicate
            // replaces an earlier one.
            foreach (System.Collections.Generic.KeyValuePair<string, string> opt in cmdLineParsed.AllOptions())
                {
                switch (opt.Key.ToUpper())
                    {
                    case "FO":
                        // The delimiter set is created only when one of FO, FC or FS appears, so
                        // Tokens stays null otherwise and leaves the configured delimiters in
                        // place.
                        CheckTokens();
                        _tokenSet.FieldOpen = DelimeterSet.DecodeChar(opt.Value);
                        break;

                    case "FC":
                        CheckTokens();
                        _tokenSet.FieldClose = DelimeterSet.DecodeChar(opt.Value);
                        break;

                    case "FS":
                        CheckTokens();
                        _tokenSet.FieldSeparate = DelimeterSet.DecodeChar(opt.Value);
                        break;

                    case "HEAD":
                        // Any value other than "yes", in any letter case, sets no header, but a
                        // header option that is absent leaves it unset.
                        _bHasHeader = opt.Value.ToUpper() == "YES";
                        break;

                    case "ENC":
                        // An encoding that cannot be parsed is ignored rather than reported.
                        if (TextFileEncoding.ParseEncodingHeader(opt.Value, out encSupport))
                            _encDocument = encSupport;
                        break;
                    }
                }
            }

        /// <summary>Gets the filename.</summary>
        /// <value>The filename.</value>
        public string FileName
            {
            get
                {
                return _strFileName;
                }
            }

        /// <summary>Gets the tokens.</summary>
        /// <value>The tokens.</value>
        public DelimeterSet Tokens
            {
            get
                {
                return _tokenSet;
                }
            }

        /// <summary>Gets or sets a value indicating whether the has header.</summary>
        /// <value>True if has header, false if not.</value>
        public bool? HasHeader
            {
            get
                {
                return _bHasHeader;
                }
            set
                {
                _bHasHeader = value;
                }
            }

        /// <summary>Gets or sets the encoding.</summary>
        /// <value>The encoding.</value>
        public TextFileEncoding.EncodingSupported? Encoding
            {
            get
                {
                return _encDocument;
                }
            set
                {
                _encDocument = value;
                }
            }

        /// <summary>Verify that token set exists.</summary>
        private void CheckTokens()
            {
            _tokenSet = _tokenSet ?? new DelimeterSet();
            }
        }
    }
