/*
 * View model for editing the list of column values in a SplitShape_ColumnValue rule. The rule's
 * ColumnValues list is what the commands change. An adaptor created in the constructor reflects
 * that list into a bound collection of ItemSelect wrappers, which is what the view shows.
 * SourceColumns supplies the columns a value can refer to, and a new non-null source clears every
 * value's current column before the column list is updated.
 */
using System;
using System.Windows.Input;
using DataTools.Engine.Helper;
using DataTools.Engine.Operation.Definition.RowSplit;
using DataTools.Engine.Operation.Definition.RowSplit.Model;
using DataTools.Engine.Operation.Interface;
using DataTools.WPFGUI.Model;
using DataTools.WPFGUI.WindowView.Main.Interface;
using WelmeLio.Core.Collections.Interfaces;
using WelmeLio.Core.MVVM;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ListSync;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System.Collections.Specialized;

namespace DataTools.WPFGUI.WindowView.Main.PanelEdit.SubPanels.SplitRow
{
    public class SubSplitRow_ValueModel : SubSplitRow_BaseModel<SplitShape_ColumnValue>
    {
        #region Constructor

        public SubSplitRow_ValueModel(IPanelEdit panelEdit, SplitShape_ColumnValue ruleEdit) : base(panelEdit, ruleEdit)
        {
            // Setup refresh collection view for columns
            _viewColumnSource = new ColumnItemCollection(true);

            // Set the bind to be used to create a new ItemConfigurationViewModel as needed
            _viewColumnValues =
                new BoundItemCollection<ColumnValue, ItemList<ColumnValue>>(rule => new ItemSelect<ColumnValue>(rule));

            // And create an adaptor to synchronize
            _viewColumnValuesAdaptor = new ObservableToBoundAdaptor<ColumnValue, ItemList<ColumnValue>>(
                ruleEdit.ColumnValues, _viewColumnValues, true);

            // Unsubscribed in DisposeObject, so the bound collection no longer calls into this
            // model after disposal.
            _viewColumnValues.CollectionChanged += _viewColumnValues_CollectionChanged;
        }

        #endregion
        #region Dispose Overrides

        protected override void DisposeObject()
        {
            _viewColumnValues.CollectionChanged -= _viewColumnValues_CollectionChanged;
            base.DisposeObject();
        }

        #endregion
        #region Properties

        public override string Title => "Split Column";

        #region SourceColumns

        public IDataColumnCollection SourceColumns
        {
            get => _columnsSource;
            // The Equals check skips repeated assignments and their notifications. Setting null
            // only detaches the column list; each ColumnValue keeps its current Column.
            set
            {
                if (!Equals(_columnsSource, value))
                {
                    // If there is already a column with a reference, then clear it

                    if (_columnsSource != null)
                        _viewColumnSource.SourceColumns = null;

                    // Update the value
                    _columnsSource = value;

                    // Update any sub Items Column, just set to null
                    if (_columnsSource != null)
                    {
                        // Every value's column is cleared before the column list gets the new
                        // source, so no value keeps a column from the earlier collection.
                        foreach (var itemConfig in Rule.ColumnValues)
                            itemConfig.Column = null;

                        // Update the sub-item
                        _viewColumnSource.SourceColumns = _columnsSource;
                    }

                    RaisePropertyChanged(nameof(SourceColumns));
                }
            }
        }

        #endregion
        #region Collections

        public BoundItemCollection<ColumnValue, ItemList<ColumnValue>> ColumnValues => _viewColumnValues;

        #endregion

        #endregion

        #region Overrides

        /// <summary>
        /// Always returns false; this panel has nothing to poll.
        /// </summary>
        public override bool PeriodCallback()
        {
            return false;
        }

        /// <summary>
        /// Adding and deleting act on the rule's list straight away, and this override stores
        /// nothing further.
        /// </summary>
        public override void SaveSettings()
        {
        }

        #endregion

        #region Member Methods

        #region View Change

        private void _viewColumnValues_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        #endregion

        #endregion

        #region Relay Command

        #region Command Add Column

        RelayCommand _cmdAddColumn;
        public ICommand CommandAddColumn => _cmdAddColumn ?? (_cmdAddColumn = new RelayCommand(ActionAddColumn, CanAddColumn));

        /// <summary>
        /// The new value is added to the rule's list rather than to ColumnValues. The new row
        /// appears in the view through the adaptor built in the constructor.
        /// </summary>
        private void ActionAddColumn(object objParam)
        {
            // Create a default model
            var columnValue = new ColumnValue();

            // And add it
            Rule.ColumnValues.Add(columnValue);
        }

        /// <summary>
        /// Adding is always allowed.
        /// </summary>
        private bool CanAddColumn(object objParam)
        {
            return true;
        }

        #endregion
        #region Command Delete

        RelayCommand _cmdDelete;
        public RelayCommand CommandDelete => _cmdDelete ?? (_cmdDelete = new RelayCommand(ActionDelete));

        /// <summary>
        /// Only ItemList&lt;ColumnValue&gt; parameters are acted on; anything else is ignored. The
        /// value is removed from whatever container GetContainer reports for it, at its index in
        /// that container.
        /// </summary>
        private void ActionDelete(object objParam)
        {
            if (objParam is ItemList<ColumnValue> viewModel)
            {
                // Find container involved
                IOperationDefinitionContainer container  = viewModel.Model.GetContainer();

                var intIndex = container .IndexOf(viewModel.Model);
                container .RemoveAt(intIndex);
            }
        }

        #endregion

        #endregion

        #region Member Variables

        // Source columns for the column values, null to clear it
        private IDataColumnCollection _columnsSource;

        /// <summary>
        /// Column list fed from SourceColumns. It is set to null when the source is replaced or
        /// cleared.
        /// </summary>
        private readonly ColumnItemCollection _viewColumnSource;

        private readonly BoundItemCollection<ColumnValue, ItemList<ColumnValue>> _viewColumnValues;
        private ObservableToBoundAdaptor<ColumnValue, ItemList<ColumnValue>> _viewColumnValuesAdaptor;

        #endregion
    }
}
