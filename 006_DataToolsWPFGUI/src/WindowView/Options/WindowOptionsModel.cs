/*
 * View model of the options window. Setting Parameters opens the format page and records the
 * current change count as a baseline. Save is enabled only while the pending count exceeds that
 * baseline. The Show commands swap in a new page model, and PanelItem closes the old page before
 * opening the new one. ConfirmClose asks through the mediator whether to save pending changes,
 * then clears the caches once closing is allowed. The pages read and write settings through the
 * ApplicationSettings and UserSettings properties.
 */
using DataTools.WPFGUI.WindowView.Options.Interface;
using DataTools.WPFGUI.WindowView.Options.Params;
using DataTools.WPFGUI.WindowView.Options.Pages;
using DataTools.WPFGUI.WindowView.Options.Pages.Shared;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using System;
using System.Windows;

namespace DataTools.WPFGUI.WindowView.Options
{
    public class WindowOptionsModel : BaseWindowViewModel, ISettingsContainer
    {
        private OptionsParams _optionsParams;
        /// <summary>
        /// Baseline for enabling Save; it is -1 when there are no parameters.
        /// </summary>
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
            // Setting Parameters to null closes the current page and resets the baseline before
            // the base class disposes.
            this.Parameters = null;
            base.DisposeObject();
        }
        public OptionsParams Parameters
        {
            get
            {
                return _optionsParams;
            }
            set
            {
                if (!object.Equals(_optionsParams, value))
                {
                    _optionsParams = value;
                    // New parameters always start on the format page, replacing whatever page was
                    // open.
                    if (_optionsParams != null)
                    {
                        this.PanelItem = new OptionPageFormatModel(this);
                    }
                    else
                    {
                        this.PanelItem = null;
                    }
                    // Runs on every change, including to null, so the Save rule compares against
                    // the current parameters.
                    this.SyncChangeCount();
                }
            }
        }
        public OptionPageBase PanelItem
        {
            get
            {
                return _objPanelModel;
            }
            set
            {
                // Each Show action passes a new instance, so pages are swapped even when the same
                // page type is chosen again.
                if (!object.Equals(_objPanelModel, value))
                {
                    if (_objPanelModel != null)
                    {
                        // The old page is closed before the field changes, so PageClose runs while
                        // the old page is still the current one.
                        _objPanelModel.PageClose();
                    }
                    _objPanelModel = value;
                    if (_objPanelModel != null)
                    {
                        _objPanelModel.PageOpen();
                    }
                    this.RaisePropertyChanged("PanelItem");
                }
            }
        }
        public IOptionCache ApplicationSettings
        {
            get
            {
                // Requires Parameters to be set; the pages reach their settings through here.
                return _optionsParams.ApplicationSettings;
            }
        }
        public IOptionCache UserSettings
        {
            get
            {
                return _optionsParams.UserSettings;
            }
        }
        public bool? CompleteOperation(string parameter)
        {
            if (parameter == "Save")
            {
                this.Options_Save();
            }

            // True when anything was saved or is still pending. With no parameters, null > 0 is
            // false.
            return this._optionsParams?.TotalChangeCount > 0;
        }
        public bool CanCompleteOperation(string parameter)
        {
            if (parameter == "Save")
            {
                // With a baseline of 0, one edit makes ChangeCount 1, so Save is allowed. With no
                // parameters, the comparison with null is false.
                return _intChangeCount < _optionsParams?.ChangeCount;
            }
            return true;
        }
        public bool ConfirmClose()
        {
            bool bResult = true;

            // Assumes Parameters is set; with no pending changes, closing goes ahead with no
            // prompt.
            if (_optionsParams.ChangeCount > 0)
            {
                MsgActionConfirmSingle msgRequestConfirm = new MsgActionConfirmSingle
                {
                    Name = "Confirm Close",
                    Message = "The current settings have changed. Would you like to save them?",
                    ShowCancel = true
                };
                // The mediator fills in Proceed and Cancelled from the user's answer.
                ApplicationInstance.Current.Mediator.SendOne(this, msgRequestConfirm);
                if (msgRequestConfirm.Proceed)
                {
                    this.Options_Save();
                }
                else
                {
                    // Answering no allows the close, and cancelling blocks it.
                    bResult = !msgRequestConfirm.Cancelled;
                }

                if (bResult)
                {
                    // Runs after both a save and a decline, but never when the close was
                    // cancelled.
                    this.Options_Clear();
                }
            }
            return bResult;
        }
        public RelayCommand CommandShowFormat
        {
            get
            {
                // Each command is created on first use and then reused.
                return _relayCmdShowFormat ?? (_relayCmdShowFormat = new RelayCommand(ActionShowFormat));
            }
        }
        public RelayCommand CommandShowAppearance
        {
            get
            {
                return _relayCmdShowAppearance ?? (_relayCmdShowAppearance = new RelayCommand(ActionShowAppearance));
            }
        }
        public RelayCommand CommandShowNetwork
        {
            get
            {
                return _relayCmdShowNetwork ?? (_relayCmdShowNetwork = new RelayCommand(ActionShowNetwork));
            }
        }
        public RelayCommand CommandSave
        {
            get
            {
                return _relayCmdSave ?? (_relayCmdSave = new RelayCommand(ActionSave, ActionCanSave));
            }
        }

        private void ActionShowFormat(object objParam)
        {
            this.PanelItem = new OptionPageFormatModel(this);
        }
        private void ActionShowAppearance(object objParam)
        {
            this.PanelItem = new OptionPageAppearanceModel(this);
        }
        private void ActionShowNetwork(object objParam)
        {
            this.PanelItem = new OptionPageNetworkModel(this);
        }
        private void ActionSave(object objParam)
        {
            this.Options_Save();
        }
        private bool ActionCanSave(object objParam)
        {
            // The same rule as CanCompleteOperation applies to "Save".
            return _intChangeCount < _optionsParams?.ChangeCount;
        }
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
                _intChangeCount = -1;
                return;
            }
            _intChangeCount = _optionsParams.ChangeCount;
        }
    }
}
