using System.Collections.Generic;
using DataApp.Shared.WPFGUI.ViewWindow.EditorToken.Parameters;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.Helper;

namespace DataApp.Shared.WPFGUI.ViewWindow.EditorToken
{
    /// <summary>
    /// View model of the token editor: a text with &lt;%Token%&gt; place holders, and the tokens
    /// that can be put into it.
    /// </summary>
    public class WindowEditorTokenModel : BaseWindowViewModel
    {
        private EditorTokenParameters _parameters;
        private string _text = string.Empty;
        private RelayCommand _relayCmdInsertToken;

        /// <summary>
        /// The text to edit; setting it loads the text.
        /// </summary>
        public EditorTokenParameters Parameters
        {
            get => _parameters;
            set
            {
                if (SetAndNotify(ref _parameters, value))
                {
                    Text = _parameters?.Text ?? string.Empty;
                    RaisePropertyChanged(nameof(InstanceTitle));
                    RaisePropertyChanged(nameof(Tokens));
                }
            }
        }

        public string InstanceTitle => _parameters?.Title ?? string.Empty;

        public IList<string> Tokens => _parameters?.Tokens ?? new List<string>();

        public string Text
        {
            get => _text;
            set => SetAndNotify(ref _text, value);
        }

        /// <summary>
        /// Adds the token given as parameter to the end of the text.
        /// </summary>
        public RelayCommand CommandInsertToken => _relayCmdInsertToken ?? (_relayCmdInsertToken = new RelayCommand(ActionInsertToken, CanInsertToken));

        /// <summary>
        /// "OK" hands the edited text back through the parameters; any other value leaves them as
        /// they were. The result is the dialog result.
        /// </summary>
        public bool? CompleteOperation(string parameter)
        {
            if (parameter == "OK" && _parameters != null)
            {
                _parameters.Text = _text;
                return true;
            }

            return false;
        }

        public bool CanCompleteOperation(string parameter)
        {
            return parameter != "OK" || _parameters != null;
        }

        private void ActionInsertToken(object objParam)
        {
            Text = (_text ?? string.Empty) + "<%" + objParam + "%>";
        }

        private bool CanInsertToken(object objParam)
        {
            return objParam is string strToken && strToken.Length > 0;
        }
    }
}
