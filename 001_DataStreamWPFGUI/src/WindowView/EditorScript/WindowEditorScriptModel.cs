using System;
using DataStream.WPFGUI.WindowView.EditorScript.Parameters;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.Helper;

namespace DataStream.WPFGUI.WindowView.EditorScript
{
    /// <summary>
    /// View model of the script editor: the script text and the preview of what it produces.
    /// </summary>
    public class WindowEditorScriptModel : BaseWindowViewModel
    {
        private EditorScriptParameters _parameters;
        private string _scriptText = string.Empty;
        private string _previewText = string.Empty;
        private RelayCommand _relayCmdPreview;

        public WindowEditorScriptModel()
        {
        }

        /// <summary>
        /// The script to edit; setting it loads the script text.
        /// </summary>
        public EditorScriptParameters Parameters
        {
            get => _parameters;
            set
            {
                if (SetAndNotify(ref _parameters, value))
                {
                    ScriptText = _parameters?.ScriptText ?? string.Empty;
                    RaisePropertyChanged(nameof(InstanceTitle));
                    RaisePropertyChanged(nameof(CanPreview));
                }
            }
        }

        public string InstanceTitle => _parameters?.Title ?? string.Empty;

        public string ScriptText
        {
            get => _scriptText;
            set => SetAndNotify(ref _scriptText, value);
        }

        public string PreviewText
        {
            get => _previewText;
            private set => SetAndNotify(ref _previewText, value);
        }

        public bool CanPreview => _parameters?.PreviewCreate != null;

        public RelayCommand CommandPreview => _relayCmdPreview ?? (_relayCmdPreview = new RelayCommand(ActionPreview, CanActionPreview));

        /// <summary>
        /// "OK" hands the edited script back through the parameters; any other value leaves them
        /// as they were. The result is the dialog result.
        /// </summary>
        public bool? CompleteOperation(string parameter)
        {
            if (parameter == "OK" && _parameters != null)
            {
                _parameters.ScriptText = _scriptText;
                return true;
            }

            return false;
        }

        public bool CanCompleteOperation(string parameter)
        {
            return parameter != "OK" || _parameters != null;
        }

        private void ActionPreview(object objParam)
        {
            try
            {
                PreviewText = _parameters.PreviewCreate(_scriptText);
            }
            catch (Exception expError)
            {
                PreviewText = expError.Message;
            }
        }

        private bool CanActionPreview(object objParam)
        {
            return CanPreview;
        }
    }
}
