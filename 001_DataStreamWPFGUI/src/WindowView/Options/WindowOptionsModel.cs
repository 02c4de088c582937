/*
 * Drives the options dialog. Assigning Parameters opens the format page and records the current
 * change count as a baseline. Show commands swap the displayed page, closing the old one before
 * opening the new. Save is enabled only while the pending change count exceeds that baseline. On
 * closing with pending changes it asks the user through the application mediator, then saves,
 * discards or keeps the dialog open according to the answer.
 */
using System.Security.Cryptography;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Data.FactorySql;
using WelmeLio.Core.MVVM.Helper;
using DataStream.WPFGUI.WindowView.Options.Interface;
using DataStream.WPFGUI.WindowView.Options.Params;
using DataStream.WPFGUI.WindowView.Options.Pages;
using DataStream.WPFGUI.WindowView.Options.Pages.Shared;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.WPFGUI.Areas.Confirmation;
using WelmeLio.Core.Architecture.ZoneManager;

namespace DataStream.WPFGUI.WindowView.Options
{
    /// <summary>
    /// View model for the options dialog and its settings pages
    /// </summary>
    public class WindowOptionsModel : BaseWindowViewModel, ISettingsContainer
    {
        private OptionsParams _optionsParams;
        private int _intChangeCount;
        private OptionPageBase _objPanelModel;

        private RelayCommand _relayCmdShowFormat;
        private RelayCommand _relayCmdShowAppearance;
        private RelayCommand _relayCmdShowNetwork;
        private RelayCommand _relayCmdSave;

        public WindowOptionsModel()
        {
        }

        protected override void DisposeObject()
        {
            // Clearing Parameters through the property also closes the current page via the
            // PanelItem setter.
            Parameters = null;
            base.DisposeObject();
        }

        /// <summary>
        /// The parameters for commanding the control.
        /// </summary>
        public OptionsParams Parameters
        {
            get => _optionsParams;
            set
            {
                if (!Equals(_optionsParams, value))
                {
                    _optionsParams = value;

                    if (_optionsParams != null)
                    {
                        // Each new parameter set starts on the format page.
                        PanelItem = new OptionPageFormatModel(this);
                    }
                    else
                    {
                        PanelItem = null;
                    }
                    // Baseline for CanCompleteOperation and ActionCanSave: -1 without parameters,
                    // otherwise the change count at the moment of assignment.
                    SyncChangeCount();
                }
            }
        }

        public OptionPageBase PanelItem
        {
            get { return _objPanelModel; }
            set
            {
                if (!Equals(_objPanelModel, value))
                {
                    // The outgoing page is closed before the new one opens, so only one page is
                    // open at a time.
                    if (_objPanelModel != null)
                    {
                        _objPanelModel.PageClose();
                    }
                    _objPanelModel = value;
                    if (_objPanelModel != null)
                    {
                        _objPanelModel.PageOpen();
                    }
                    RaisePropertyChanged("PanelItem");
                }
            }
        }

        public IOptionCache ApplicationSettings => _optionsParams.ApplicationSettings;

        public IOptionCache UserSettings => _optionsParams.UserSettings;
         
        public bool? CompleteOperation(string parameter)
        {
            if (parameter == "Save")
            {
                Options_Save();
            }
            // True if anything was saved in this session or is still pending.
            return _optionsParams?.TotalChangeCount > 0;  
        }

        public bool CanCompleteOperation(string parameter)
        {
            if (parameter == "Save")
            {
                // Lifted comparison, false when there are no parameters; e.g. a baseline of 0 and
                // 2 edits gives 0 < 2, which enables Save.
                return _intChangeCount < _optionsParams?.ChangeCount;
            }
            return true;
        }

        public bool ConfirmClose()
        {
            bool bResult = true;
            if (_optionsParams.ChangeCount > 0)
            {
                var msg = new MsgActionConfirmSingle
                {
                    Name = "Confirm Close",
                    Message = "The current settings have changed. Would you like to save them?",
                    ShowCancel = true
                };
                // Proceed and Cancelled are read from msg right after SendOne returns, so the
                // answer must be in place by then.
                ZoneApplication.Current.Mediator.SendOne(this, msg);

                if (msg.Proceed)
                {
                    Options_Save();
                }
                else
                {
                    // Declining to save still lets the window close; only cancelling makes the
                    // result false and keeps it open.
                    bResult = !msg.Cancelled;
                }
                if (bResult)
                {
                    // Runs after a save as well as after declining, discarding whatever the caches
                    // still hold once closing goes ahead.
                    Options_Clear();
                }
            }
            return bResult;
        }

        #region Command Show (OptionsPageFormat)

        public RelayCommand CommandShowFormat
        {
            get { return _relayCmdShowFormat ?? (_relayCmdShowFormat = new RelayCommand(ActionShowFormat)); }
        }

        private void ActionShowFormat(object objParam)
        {
            // A fresh page model is built on every show and passed through PanelItem, which closes
            // the page currently shown when they differ.
            PanelItem = new OptionPageFormatModel(this);
        }

        public RelayCommand CommandShowAppearance
        {
            get { return _relayCmdShowAppearance ?? (_relayCmdShowAppearance = new RelayCommand(ActionShowAppearance)); }
        }

        private void ActionShowAppearance(object objParam)
        {
            PanelItem = new OptionPageAppearanceModel(this);
        }

        public RelayCommand CommandShowNetwork
        {
            get { return _relayCmdShowNetwork ?? (_relayCmdShowNetwork = new RelayCommand(ActionShowNetwork)); }
        }

        private void ActionShowNetwork(object objParam)
        {
            PanelItem = new OptionPageNetworkModel(this);
        }
        #endregion

        #region Command Save
        public RelayCommand CommandSave
        {
            get { return _relayCmdSave ?? (_relayCmdSave = new RelayCommand(ActionSave, ActionCanSave)); }
        }

        private void ActionSave(object objParam)
        {
            Options_Save();
        }

        private bool ActionCanSave(object objParam)
        {
            // Same rule as CanCompleteOperation uses for "Save", so the button and the close
            // command agree.
            return _intChangeCount < _optionsParams?.ChangeCount;
        }
        #endregion

        private void Options_Save()
        {
            _optionsParams.Save();
        }

        private void Options_Clear()
        {
            _optionsParams.Clear();
        }

        private void SyncChangeCount()
        {
            if (_optionsParams == null)
            {
                // With no parameters the baseline is -1; the Save checks still return false
                // because ChangeCount is then null.
                _intChangeCount = -1;
            }
            else
            {
                _intChangeCount = _optionsParams.ChangeCount;
            }
        }
    }
}
