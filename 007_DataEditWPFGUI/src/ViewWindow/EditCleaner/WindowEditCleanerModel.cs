using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorCleanerGroup;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.WPFGUI.ViewWindow.EditCleaner.Parameters;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Constant;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;

namespace DataEdit.WPFGUI.ViewWindow.EditCleaner
{
    /// <summary>
    /// The window of the cleaner editor: it hosts the shared cleaner editor on the cleaner the
    /// main window hands it, and runs that cleaner on the main window's documents.
    /// </summary>
    public class WindowEditCleanerModel : BaseWindowViewModel, IEditCleanerHost
    {
        private EditCleanerParameters _parameters;
        private EditorCleanerModel _cleanerModel;
        private RelayCommand _cmdRunCleaner;

        public EditCleanerParameters Parameters
        {
            get => _parameters;
            set
            {
                if (ReferenceEquals(_parameters, value))
                {
                    return;
                }

                _parameters = value;
                if (_cleanerModel == null)
                {
                    _cleanerModel = new EditorCleanerModel(Zone);
                }

                _cleanerModel.CleanerHandle = _parameters?.CleanerHandle;
                RaisePropertyChanged(nameof(Parameters));
                RaisePropertyChanged(nameof(CleanerModel));
            }
        }

        /// <summary>The editor of the cleaner.</summary>
        public EditorCleanerModel CleanerModel => _cleanerModel;

        /// <summary>Runs the cleaner edited on the current document of the main window.</summary>
        public RelayCommand CommandRunCleaner => _cmdRunCleaner ??= new RelayCommand(ActionRunCleaner, CanRunCleaner);

        /// <summary>
        /// A changed cleaner is saved, or its changes dropped, as the user chooses before the
        /// window closes; a silent close (the main window closing) does not ask.
        /// </summary>
        public bool ConfirmClose()
        {
            if (_parameters?.SilentClose == true || _cleanerModel == null || !_cleanerModel.Document_HasChanged())
            {
                return true;
            }

            var message = new MsgActionConfirmSingle()
            {
                IconType = MessageIconType.Information,
                Name = "Confirm Close",
                Message = "The Cleaner '" + _cleanerModel.Name + "' has been changed.\n\nDo you want to save the changes?",
                ShowCancel = true
            };

            if (!ApplicationInstance.Current.Mediator.SendOne(this, message) || message.Cancelled)
            {
                return false;
            }

            return !message.Proceed || _cleanerModel.Document_Save();
        }

        protected override void DisposeObject()
        {
            _cleanerModel?.Dispose();
            _cleanerModel = null;
            base.DisposeObject();
        }

        private void ActionRunCleaner(object objParam)
        {
            _parameters.RunCleaner(_cleanerModel.DataCleaner, EditScopeMulti.Document);
        }

        private bool CanRunCleaner(object objParam)
        {
            return _parameters != null && _cleanerModel?.DataCleaner != null;
        }
    }
}
