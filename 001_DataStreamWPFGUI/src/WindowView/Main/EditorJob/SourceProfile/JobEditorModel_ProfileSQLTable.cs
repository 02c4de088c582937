/*
 * View model for the SQL table source profile editor. An ObservableToBoundAdaptor mirrors the
 * rule's Tables list into ViewTables, with each TableMarker wrapped in an ItemSelect, and
 * container choices are narrowed to SQL server sources. The add command appends a new TableMarker
 * to Rule.Tables. The delete command removes an entry from whatever container its model reports,
 * so both commands edit model lists rather than the view collection. DisposeObject unhooks the
 * collection handler and disposes the adaptor before the base class runs its own disposal.
 */
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataStream.Engine.Job.Helper;
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
using DataStream.Engine.Job.Rules.SourceContainer.Shared;
using DataStream.Engine.Job.Rules.SourceProfile.Profiles;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using DataStream.WPFGUI.WindowView.Main.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Collections.Interfaces;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ListSync;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.MVVM.ViewModelList.Interface;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using DataStream.Engine.Job.Rules.SourceProfile.Model;
using WelmeLio.Core.Text.Helper;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceProfile
{
    public class JobEditorModel_ProfileSQLTable : JobEditorModel_BaseProcess<RuleProfile_SQLTable>, IEditorPanelJobSourceProfile
    {
        private readonly BoundItemCollection<TableMarker, ItemList<TableMarker>> _viewTableMarkers;
        private         ObservableToBoundAdaptor<TableMarker, ItemList<TableMarker>> _viewTableMarkersAdaptor;

        private RelayCommand _cmdAddTable;
        private RelayCommand _relayCmdDelete;

        public JobEditorModel_ProfileSQLTable(ZoneBase modelZone, RuleProfile_SQLTable ruleEdit) : base(modelZone, ruleEdit)
        {
            // Each TableMarker reaching the view list is wrapped by this factory in an ItemSelect.
            _viewTableMarkers        = new BoundItemCollection<TableMarker, ItemList<TableMarker>>(rule => new ItemSelect<TableMarker>(rule));
            _viewTableMarkersAdaptor = new ObservableToBoundAdaptor<TableMarker, ItemList<TableMarker>>(ruleEdit.Tables, _viewTableMarkers, true);
            _viewTableMarkers.CollectionChanged += _viewTableMarkers_CollectionChanged;

            UpdateContainers(JobRules.SourceContainers.Where(
                cont => cont is RuleSource_SQLServer));
        }

        protected override void DisposeObject()
        {
            _viewTableMarkers.CollectionChanged -= _viewTableMarkers_CollectionChanged;

            // The null check and reset mean a second DisposeObject call does not dispose the
            // adaptor twice.
            if (_viewTableMarkersAdaptor != null)
            {
                _viewTableMarkersAdaptor.Dispose();
                _viewTableMarkersAdaptor = null;
            }

            base.DisposeObject();
        }

        public BoundItemCollection<TableMarker, ItemList<TableMarker>> ViewTables         => _viewTableMarkers;
        /// <summary>
        /// Builds the display list for the NameCompareType enum each time the property is read.
        /// </summary>
        public IEnumerable<ListEntry<TableMarker.NameCompareType>> NameCompareTypes => Enum<TableMarker.NameCompareType>.GetDisplayList();

        /// <summary>
        /// Created lazily on first read and then reused, with CanAddTable as its can-execute check.
        /// </summary>
        public ICommand CommandAddTable => _cmdAddTable ??= new RelayCommand(ActionAddTable, CanAddTable);
        /// <summary>
        /// Also created on first read, but unlike CommandAddTable it has no can-execute check and
        /// is typed as RelayCommand.
        /// </summary>
        public RelayCommand CommandDelete => _relayCmdDelete ??= new RelayCommand(ActionDelete);

        private void ActionAddTable(object objParam)
        {
            TableMarker marker = null;
            marker = new TableMarker();
            Rule.Tables.Add(marker);
        }
        private bool CanAddTable(object objParam)
        {
            return true;
        }

        private void ActionDelete(object objParam)
        {
            // The command parameter must be an ItemList<TableMarker> view item; anything else,
            // including null, does nothing.
            if (objParam is not ItemList<TableMarker> list) return;

            // Removal goes through the container the marker reports for itself, using the marker's
            // index in that container.
            var container = list.Model.GetContainer();
            var index     = container.IndexOf(list.Model);
            container.RemoveAt(index);
        }

        private void _viewTableMarkers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Reset:
                    break;
            }
        }
    }
}
