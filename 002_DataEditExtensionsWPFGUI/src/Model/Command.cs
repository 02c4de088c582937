#region Using Directives

using System;
using Microsoft.Win32;

#endregion

namespace DataEdit.Extensions.WPFGUI.Model
{
    /// <remarks>
    ///    Class that represents a command to be added stored in a file type.
    /// </remarks>
    public class Command : IComparable
    {
        #region Constructors

        /// <summary>
        /// Constructs a new empty command
        /// </summary>
        public Command()
        {
        }

        /// <summary>
        /// Constructs a new command with the specified verb and command.
        /// </summary>
        public Command(string strVerb, string strCommand)
            : this(strVerb, strCommand, string.Empty)
        {
        }

        /// <summary>
        /// Constructs a new command with a verb, command and DDEApplication.
        /// </summary>
        public Command(string strVerb, string strCommand, string strDDEApplication)
        {
            _strVerb = strVerb;
            _strCommandLine = strCommand;
            _strDDEApplication = strDDEApplication;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Writes the verb key with a "command" subkey whose default value is the command line, for
        /// example verb "open" and command "\"app.exe\" \"%1\"". The DDE keys are added only when
        /// DDEApplication is non-empty. CreateSubKey opens keys that already exist, so their values
        /// are overwritten.
        /// </summary>
        public void WriteToRegistry(RegistryKey rkRoot)
        {
            using (RegistryKey knVerb = rkRoot.CreateSubKey(_strVerb))
            {
                using (RegistryKey knCommand = knVerb.CreateSubKey("command"))
                {
                    knCommand.SetValue("", _strCommandLine);
                }

                if (_strDDEApplication.Length > 0)
                {
                    using (RegistryKey knDde = knVerb.CreateSubKey("ddeexec"))
                    {
                        // For the verb "open" this writes "[open(%1)]", with "system" as the DDE
                        // topic.
                        knDde.SetValue("", "[" + _strVerb + "(%1)]");

                        using (RegistryKey knApp = knDde.CreateSubKey("application"))
                        {
                            knApp.SetValue("", _strDDEApplication);
                        }

                        using (RegistryKey knTopic = knDde.CreateSubKey("topic"))
                        {
                            knTopic.SetValue("", "system");
                        }
                    }
                }
            }
        }

        #endregion

        #region Object overrides

        /// <summary>
        /// Equality follows CompareTo, so a command also equals a plain string holding the same
        /// verb. The comparison is case-sensitive.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (CompareTo(obj) == 0);
        }

        /// <summary>
        /// The hash uses only the verb, which keeps it consistent with Equals between commands.
        /// </summary>
        public override int GetHashCode()
        {
            return _strVerb.GetHashCode();
        }

        #endregion

        #region Methods required by the IComparable interface.

        /// <summary>
        /// Compares the current instance with another object of the same type. 
        /// </summary>
        public int CompareTo(object obj)
        {
            string strVerb = obj as string;

            if (strVerb != null)
            {
                return string.Compare(_strVerb, strVerb, false);
            }

            return string.Compare(_strVerb, ((Command)obj)._strVerb, false);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Set by the owning collection so that later verb changes are checked against its other
        /// commands.
        /// </summary>
        internal void SetParent(CommandCollection lacParent)
        {
            _lacParent = lacParent;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Check user input to ensure a command does not already exist.
        /// </summary>
        private bool CheckNewName(string strNewName)
        {
            // Behind this assembly level wrapper, if this property is used in
            // isolation, then execution bypasses the parent check, and always allows
            // the name to be set. 
            if (_lacParent != null)
            {
                if (_lacParent.Contains(strNewName))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Member Variables

        private CommandCollection _lacParent;
        private string _strVerb = string.Empty;
        private string _strFileName = string.Empty;
        private string _strCommandLine = string.Empty;
        private string _strDDEApplication = string.Empty;
        #endregion

        #region Properties

        /// <summary>
        /// Throws ApplicationException when the parent collection reports that it already contains
        /// the new verb.
        /// </summary>
        public string Verb
        {
            get
            {
                return _strVerb;
            }
            set
            {
                if (CheckNewName(value))
                {
                    _strVerb = value;
                }
                else
                {
                    throw new ApplicationException("Verb already exists");
                }
            }
        }

        public string FileName
        {
            get
            {
                return _strFileName;
            }
            set
            {
                _strFileName = value;
            }
        }

        public string CommandLine
        {
            get
            {
                return _strCommandLine;
            }
            set
            {
                _strCommandLine = value;
            }
        }

        public string DDEApplication
        {
            get
            {
                return _strDDEApplication;
            }
            set
            {
                _strDDEApplication = value;
            }
        }
        #endregion
    }
}
