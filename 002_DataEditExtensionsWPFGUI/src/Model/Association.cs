/*
 * Reads and writes one Windows file association in the registry under HKEY_CLASSES_ROOT. The
 * extension constructor loads the current program ID and content type from the extension key, then
 * the description and icon from the program key it names. Create first removes both keys. It then
 * writes the extension key pointing at the program ID, the program key with its description, an
 * optional DefaultIcon entry and a Shell key holding every command, and finally clears the current
 * user's Explorer UserChoice for the extension. Any failure removes both keys again and rethrows.
 */
#region Using Directives

using System;
using Microsoft.Win32;
using System.Globalization;

#endregion

namespace DataEdit.Extensions.WPFGUI.Model
{
    /// <remarks>
    ///    Class that represents a file association
    /// </remarks>
    public class Association
    {
        #region Member Variables
        /// <summary>
        /// Commands that Create writes as verbs under the program's Shell key.
        /// </summary>
        private CommandCollection _clCommands;
        private string _strExtension = string.Empty;
        private string _strProgramID = string.Empty;
        private string _strDescription = string.Empty;
        private string _strContentType = string.Empty;
        private string _strIconPath = string.Empty;
        /// <summary>
        /// Null means the icon entry holds only the path, with no comma and index suffix.
        /// </summary>
        private short? _nIconIndex;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructs a new empty class.
        /// </summary>
        public Association()
        {
            _clCommands = new CommandCollection();
        }

        /// <summary>
        /// Constructs a new association based on the specified
        /// extension, e.g. ".foo".
        /// </summary>
        public Association(string strExtension)
        {
            Extension = strExtension;
            _clCommands = new CommandCollection();

            // Extension is set first because the load reads the extension key and then follows its
            // default value to the program key.
            _LoadRegistryInfo();
        }
        #endregion

        #region Methods

        public void Create()
        {
            // First be sure to remove any existing settings.
            _SafeRemove();

            // This check runs after the removal, so an empty extension or program ID still lets
            // the other key be removed before ArgumentException is thrown.
            if (Extension == "" || ProgramID == "")
            {
                throw new ArgumentException();
            }

            // Create basic extension setup
            try
            {
                RegistryKey rkTemp;
                int i;

                rkTemp = Registry.ClassesRoot.CreateSubKey(Extension);
                if (rkTemp != null)
                {
                    // The extension key's default value names the program ID, which is how Windows
                    // maps an extension such as ".foo" to its program key.
                    rkTemp.SetValue("", ProgramID);

                    if (!string.IsNullOrEmpty(ContentType))
                        rkTemp.SetValue("Content Type", ContentType);

                    rkTemp.Close();
                }

                rkTemp = Registry.ClassesRoot.CreateSubKey(ProgramID);
                if (rkTemp != null)
                {
                    rkTemp.SetValue("", Description);
                    rkTemp.Close();
                }

                if (IconPath != "")
                {
                    rkTemp = Registry.ClassesRoot.CreateSubKey(ProgramID + @"\DefaultIcon");
                    if (rkTemp != null)
                    {
                        // With an index, the value is the path and the index joined by a comma:
                        // "app.exe" with 2 gives "app.exe,2". The invariant culture keeps the
                        // number free of local formatting.
                        if (IconIndex != null)
                            rkTemp.SetValue("", IconPath + "," + IconIndex.Value.ToString(CultureInfo.InvariantCulture));
                        else
                            rkTemp.SetValue("", IconPath);
                        rkTemp.Close();
                    }
                }

                // Add commands
                rkTemp = Registry.ClassesRoot.CreateSubKey(ProgramID + @"\Shell");
                if (rkTemp != null)
                {
                    // Each command adds its verb as a subkey of Shell, so a later command with the
                    // same verb rewrites that verb's values.
                    for (i = 0; i < _clCommands.Count; i++)
                        _clCommands[i].WriteToRegistry(rkTemp);

                    rkTemp.Close();
                }

                // Explorer's per-user UserChoice takes precedence over the class keys, so it is
                // deleted to let the new program ID apply.
                _RemoveUserChoice();
            }
            catch
            {
                // A partly written association is removed, with errors from the removal swallowed,
                // before the original exception is rethrown.
                _SafeRemove();
                throw;
            }
        }

        /// <summary>
        /// Removes the extension.
        /// </summary>
        public void RemoveExtension()
        {
            // The extension key and the user's UserChoice are removed but the program key stays;
            // RemoveProgram removes that one.
            _RemoveExtension();
            _RemoveUserChoice();
        }

        /// <summary>
        /// Removes the program.
        /// </summary>
        public void RemoveProgram()
        {
            _RemoveProgram();
        }

        /// <summary>
        /// Runs both removals and swallows each one's exceptions, so the program key is still tried
        /// when the extension removal fails, including when it throws ArgumentNullException for an
        /// empty value.
        /// </summary>
        public void _SafeRemove()
        {
            try
            {
                _RemoveExtension();
            }
            catch { }

            try
            {
                _RemoveProgram();
            }
            catch { }
        }

        #endregion

        #region Private Methods

        private void _RemoveExtension()
        {
            if (string.IsNullOrEmpty(Extension))
            {
                throw new ArgumentNullException();
            }

            // The key is opened only to test that it exists, because DeleteSubKeyTree throws when
            // the key is missing; the program key uses the same check.
            RegistryKey knExt = Registry.ClassesRoot.OpenSubKey(Extension);
            if (knExt != null)
            {
                knExt.Close();

                // Remove Extension
                Registry.ClassesRoot.DeleteSubKeyTree(Extension);
            }
        }

        private void _RemoveProgram()
        {
            if (string.IsNullOrEmpty(ProgramID))
            {
                throw new ArgumentNullException();
            }

            RegistryKey knId = Registry.ClassesRoot.OpenSubKey(ProgramID);
            if (knId != null)
            {
                knId.Close();

                // Remove Program
                Registry.ClassesRoot.DeleteSubKeyTree(ProgramID);
            }
        }

        private void _RemoveUserChoice()
        {
            if (string.IsNullOrEmpty(_strExtension))
            {
                throw new ArgumentNullException();
            }

            string strPathToUserChoice = @"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\" + _strExtension;
            using (RegistryKey knUserChoice = Registry.CurrentUser.OpenSubKey(strPathToUserChoice, true))
            {
                if (knUserChoice != null)
                {
                    // Passing false keeps the delete quiet when no UserChoice subkey exists; the
                    // FileExts key is opened writable so the subkey can be deleted.
                    knUserChoice.DeleteSubKey("UserChoice", false);
                }
            }
        }

        private void _LoadRegistryInfo()
        {
            RegistryKey rkExt = null, rkId = null;
            try
            {
                // Read extension from Classes Key
                rkExt = Registry.ClassesRoot.OpenSubKey(_strExtension);
                if (rkExt != null)
                {
                    // Missing values fall back to the empty string, so an unregistered extension
                    // leaves the program ID empty.
                    _strProgramID = (string)rkExt.GetValue(null, string.Empty);
                    _strContentType = (string)rkExt.GetValue("Content Type", string.Empty);
                }
                rkExt?.Close();

                // Read program info
                rkId = Registry.ClassesRoot.OpenSubKey(_strProgramID);
                if (rkId != null)
                {
                    _strDescription = (string)rkId.GetValue(null, string.Empty);
                    using (RegistryKey rkIcon = rkId.OpenSubKey("DefaultIcon"))
                    {
                        string strIcon = rkIcon == null ? string.Empty : (rkIcon.GetValue(null, string.Empty) as string ?? string.Empty);
                        int nComma = strIcon.LastIndexOf(',');
                        short nIndex;
                        // The icon value is split at its last comma only when the text after it
                        // parses as a short. "app.exe,2" gives path "app.exe" and index 2, while
                        // "app.exe" or "a,b" is kept whole as the path with no index.
                        if (nComma >= 0 && short.TryParse(strIcon.Substring(nComma + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out nIndex))
                        {
                            _strIconPath = strIcon.Substring(0, nComma);
                            _nIconIndex = nIndex;
                        }
                        else
                            _strIconPath = strIcon;
                    }
                }
                rkId?.Close();
            }
            finally
            {
                rkExt?.Close();
                rkId?.Close();
            }
        }

        #endregion

        #region Properties
        public string Extension
        {
            get
            {
                return _strExtension;
            }
            // A missing dot is added, so "foo" is stored as ".foo". The value must hold at least
            // one character, because Substring(0, 1) throws on an empty string.
            set
            {
                // Be sure there is a dot sign included in the extension
                if (value.Substring(0, 1) != ".")
                    value = "." + value;
                _strExtension = value;
            }
        }

        public string ContentType
        {
            get
            {
                return _strContentType;
            }
            set
            {
                _strContentType = value;
            }
        }

        public string ProgramID
        {
            get
            {
                return _strProgramID;
            }
            set
            {
                _strProgramID = value;
            }
        }

        public string Description
        {
            get
            {
                return _strDescription;
            }
            set
            {
                _strDescription = value;
            }
        }

        public string IconPath
        {
            get
            {
                return _strIconPath;
            }
            set
            {
                _strIconPath = value;
            }
        }

        public short? IconIndex
        {
            get
            {
                return _nIconIndex;
            }
            set
            {
                _nIconIndex = value;
            }
        }

        public CommandCollection Commands
        {
            get
            {
                return _clCommands;
            }
        }

        #endregion
    }
}
