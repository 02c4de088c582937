/*
 * Links a ViewSetSelectParams to the checkable list that the dialog binds to. Setting Parameters
 * loads SourceViews into the list and subscribes to check changes. Every check change then copies
 * the checked records into the parameters' SelectedViews. The dialog uses CompleteOperation and
 * CanCompleteOperation to pick its result and to enable Save. Disposing clears Parameters, which
 * unhooks the list.
 */
using System.Collections.Generic;
using System.Linq;
using DataEdit.WPFGUI.ViewWindow.ViewSetSelect.Model;
using DataEdit.WPFGUI.ViewWindow.ViewSetSelect.Params;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList.Events;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.ApplicationCore.WPF.ViewModel;

namespace DataEdit.WPFGUI.ViewWindow.ViewSetSelect
{
    public class WindowViewSetSelectModel : BaseWindowViewModel
    {
        private ViewSetSelectParams                        _dataViewSelectParams;
        private readonly DataEdit.WPFGUI.ViewWindow.ViewSetSelect.Model.ViewSetItemCollection _fileViewList;
        private string                                     _message = "Please select one or more views";

        public WindowViewSetSelectModel()
            : base()
        {
            this._fileViewList = new ViewSetItemCollection();
        }

        protected override void DisposeObject()
        {
            this.Parameters = null;
            base.DisposeObject();
        }

        public ViewSetSelectParams Parameters
        {
            get => this._dataViewSelectParams;
            set
            {
                // Uses static Equals, so setting the same instance again or null twice does
                // nothing.
                if (!Equals(this._dataViewSelectParams, value))
                {
                    if (this._dataViewSelectParams is not null)
                    {
                        // Detaches from the list before the list is cleared and refilled for the
                        // new parameters.
                        this._fileViewList.CheckChanged -= this._fileViewList_CheckChanged;
                    }

                    this._fileViewList.Clear();

                    this._dataViewSelectParams = value;

                    if (this._dataViewSelectParams is not null)
                    {
                        // The handler is attached only after Load has run, so check changes during
                        // loading do not reach it.
                        this._fileViewList.Load(this._dataViewSelectParams.SourceViews);
                        this._fileViewList.CheckChanged += this._fileViewList_CheckChanged;
                    }

                    // Copies the checked state after loading into SelectedViews, so the selection
                    // matches the list before the user changes anything.
                    this.UpdateReturn();

                    // This replaces the default prompt. A null Message here makes ShowMessage
                    // false.
                    this.Message = this._dataViewSelectParams?.Message;

                    this.RaisePropertyChanged(nameof(this.ViewFiles));
                }
            }
        }

        public string Message
        {
            get => this._message;
            set
            {
                // SetAndNotify reports a change, and only then does the derived ShowMessage need a
                // notification of its own.
                if (this.SetAndNotify(ref this._message, value))
                {
                    this.RaisePropertyChanged(nameof(this.ShowMessage));
                }
            }
        }

        public bool ShowMessage => !string.IsNullOrWhiteSpace(this._message);

        public ViewSetItemCollection ViewFiles => this._fileViewList;

        public bool? CompleteOperation(string parameter)
        {
            if (parameter == "Save")
            {
                return true;
            }

            return false;
        }

        public bool CanCompleteOperation(string parameter)
        {
            // Any parameter other than "Save" is always allowed. For "Save", the lifted comparison
            // is false when the parameters or SelectedViews are null, or when the count is 0.
            return parameter != "Save" || this._dataViewSelectParams?.SelectedViews?.Count > 0;
        }

        private void _fileViewList_CheckChanged(BoundItemCollection<DataEdit.Engine.Document.DocumentViewRecord.ViewSet.ViewSetRecordShared, Model.DataViewItem> sender, BoundCheckChangeEventArgs<DataEdit.Engine.Document.DocumentViewRecord.ViewSet.ViewSetRecordShared> args)
        {
            this.UpdateReturn();
        }

        private void UpdateReturn()
        {
            if (this._dataViewSelectParams is not null)
            {
                // A null IsChecked counts as unchecked. The unwrapped records of checked items go
                // to SelectedViews.Load each time, so every check change passes the full current
                // selection rather than a single difference.
                this._dataViewSelectParams.SelectedViews.Load(
                    this._fileViewList.Where((view) => view.IsChecked.GetValueOrDefault(false)).Select((view) => view.Model));
            }
        }
    }
}
