using System.IO;
using WelmeLio.Core.Common;
using WelmeLio.Core.WPFGUI.Command.GestureStorage;

namespace DataApp.Shared.WPFGUI.EditorDataCleaner.CommandBind
{
    /// <summary>
    /// A cleaner file bound to a keyboard gesture, run as a command of the main window.
    /// </summary>
    public class CleanerCommand : NotificationObject
    {
        private string _fileName = string.Empty;
        private GestureItem _gesture = new GestureItem();
        private CommandScope _scope = CommandScope.All;

        /// <summary>The cleaner file run.</summary>
        public string FileName
        {
            get => _fileName;
            set
            {
                if (SetAndNotify(ref _fileName, value ?? string.Empty))
                {
                    RaisePropertyChanged(nameof(DisplayName));
                    RaisePropertyChanged(nameof(Name));
                    RaisePropertyChanged(nameof(IsValid));
                }
            }
        }

        /// <summary>The keyboard gesture that runs it.</summary>
        public GestureItem Gesture
        {
            get => _gesture;
            set => SetAndNotify(ref _gesture, value ?? new GestureItem());
        }

        public CommandScope Scope
        {
            get => _scope;
            set => SetAndNotify(ref _scope, value);
        }

        /// <summary>The name of the cleaner file, without folder and extension.</summary>
        public string DisplayName => string.IsNullOrEmpty(_fileName) ? "(no cleaner)" : Path.GetFileNameWithoutExtension(_fileName);

        public string Name => DisplayName;

        /// <summary>True when the cleaner file exists.</summary>
        public bool IsValid => !string.IsNullOrEmpty(_fileName) && File.Exists(_fileName);
    }
}
