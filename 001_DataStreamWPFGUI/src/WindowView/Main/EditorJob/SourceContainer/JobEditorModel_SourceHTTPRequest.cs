/*
 * Edits an HTTP request source rule whose ordered list of web resources is shown in a bound view
 * collection. The constructor wraps each WebResource in an ItemSelect and lets an adaptor keep the
 * view in step with the rule's WebResources list, so the commands change only that list. Add
 * appends a new resource. Move up, move down and delete take the bound row as their parameter,
 * read its Model, ask it for its container and act on its index there. DisposeObject detaches the
 * view handler and disposes the adaptor before the base is disposed.
 */
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataStream.Engine.Job.Constant;
using DataStream.Engine.Job.Helper;
using DataStream.Engine.Job.Interface;
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
using DataStream.Engine.Job.Rules.SourceContainer.Shared;
using WelmeLio.Core.Architecture.AsyncWorker;
using static WelmeLio.Core.Architecture.Background;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Collections;
using WelmeLio.Core.Collections.Interfaces;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ListSync;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Input;
using DataStream.Engine.Job.Rules.SourceContainer.Model;
using WelmeLio.Core.Text.Helper;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceContainer
{
    public class JobEditorModel_SourceHTTPRequest : JobEditorModel_Base<RuleSource_HTTPRequest>, Main.Interface.IEditorPanelJobSourceContainer
    {
        /// <summary>
        /// View-side collection bound to the resource list; each entry wraps a WebResource.
        /// </summary>
        private readonly BoundItemCollection<WebResource, ItemList<WebResource>> _viewWebResources;
        /// <summary>
        /// Not readonly because DisposeObject disposes it and sets it to null.
        /// </summary>
        private ObservableToBoundAdaptor<WebResource, ItemList<WebResource>> _viewWebResourcesAdaptor;
        private RelayCommand _cmdWebResource;
        private RelayCommand _cmdMoveUp;
        private RelayCommand _cmdMoveDown;
        private RelayCommand _cmdDeleteFilter;


        private RelayCommand _relayCmdCheckURL;




        /// <summary>
        /// Constructor
        /// </summary>
        public JobEditorModel_SourceHTTPRequest(ZoneBase modelZone, RuleSource_HTTPRequest ruleEdit) : base(modelZone, ruleEdit)
        {
            // The factory turns each WebResource into an ItemSelect row for the view.
            _viewWebResources = new BoundItemCollection<WebResource, ItemList<WebResource>>(rule => { return new ItemSelect<WebResource>(rule); });
            // The adaptor mirrors the rule's WebResources list into the bound view collection; the
            // adaptor requires that list to implement IObservableCollectionIndexed. Passing true is
            // left as the adaptor defines it.
            _viewWebResourcesAdaptor = new ObservableToBoundAdaptor<WebResource, ItemList<WebResource>>(ruleEdit.WebResources, _viewWebResources, true);

            _viewWebResources.CollectionChanged += _viewWebResources_CollectionChanged;
        }




        protected override void DisposeObject()
        {
            // The handler is detached first, so the view collection keeps no reference to this
            // model after disposal.
            _viewWebResources.CollectionChanged -= _viewWebResources_CollectionChanged;
            // Setting the field to null after disposal means a repeated DisposeObject call skips
            // the adaptor.
            if (_viewWebResourcesAdaptor != null) { _viewWebResourcesAdaptor.Dispose(); _viewWebResourcesAdaptor = null; }

            base.DisposeObject();
        }




        /// <summary>
        /// Resources : Web API | Data Retrieval
        /// </summary>
        public BoundItemCollection<WebResource, ItemList<WebResource>> ViewResources { get { return _viewWebResources; } }
        /// <summary>
        /// Display list of the SourceType enum values, for a selection list in the view.
        /// </summary>
        public IEnumerable<ListEntry<SourceType>> FileTypes { get { return Enum<SourceType>.GetDisplayList(); } }




        /// <summary>
        /// Command: Check URL
        /// </summary>
        public RelayCommand CommandCheckURL { get { return _relayCmdCheckURL ?? (_relayCmdCheckURL = new RelayCommand(ActionCheckURL, ActionCanCheckURL)); } }




        /// <summary>
        /// Command: Add Web Resource
        /// </summary>
        public ICommand CommandWebResource { get { return _cmdWebResource ?? (_cmdWebResource = new RelayCommand(ActionWebResource, CanWebResource)); } }


        /// <summary>
        /// Command: Move Rule Up
        /// </summary>
        public ICommand CommandMoveUp { get { return _cmdMoveUp ?? (_cmdMoveUp = new RelayCommand(ActionMoveUp, CanMoveUp)); } }


        /// <summary>
        /// Command: Move Rule Down
        /// </summary>
        public ICommand CommandMoveDown { get { return _cmdMoveDown ?? (_cmdMoveDown = new RelayCommand(ActionMoveDown, CanMoveDown)); } }


        /// <summary>
        /// Command : Delete Web Resource
        /// </summary>
        public RelayCommand CommandDelete { get { return _cmdDeleteFilter ?? (_cmdDeleteFilter = new RelayCommand(ActionDelete)); } }




        private void ActionCheckURL(object objParams) {
        }
        private Boolean ActionCanCheckURL(object objParam) { return Rule != null; }




        /// <summary>
        /// Web Resources
        /// </summary>
        private void ActionWebResource(object objParam)
        {
            WebResource webResource = null;
            webResource = new WebResource();
            // Only the rule's list is changed; the adaptor mirrors the new entry into
            // ViewResources.
            Rule.WebResources.Add(webResource);
        }
        private Boolean CanWebResource(object objParam) { return Rule != null; }




        private void ActionMoveUp(object objParam)
        {
            // The parameter is the bound ItemList row. Any other value yields a null entry and a
            // null container, and nothing moves.
            WebResource entry = (objParam as ItemList<WebResource>)?.Model;
            IJobRuleContainer rulePart = entry?.GetContainer();
            if (rulePart != null)
            {
                Int32 index = rulePart.IndexOf(entry);
                rulePart.MoveItem(index, Location.Up);
            }
        }
        private Boolean CanMoveUp(object objParam)
        {
            WebResource entry = (objParam as ItemList<WebResource>)?.Model;
            IJobRuleContainer rulePart = entry?.GetContainer();
            // The first entry cannot move up. With items A, B, C, A sits at index 0 and the check
            // returns false, while B at index 1 returns true.
            return rulePart != null && rulePart.IndexOf(entry) > 0;
        }




        private void ActionMoveDown(object objParam)
        {
            WebResource entry = (objParam as ItemList<WebResource>)?.Model;
            IJobRuleContainer rulePart = entry?.GetContainer();
            if (rulePart != null)
            {
                Int32 index = rulePart.IndexOf(entry);
                rulePart.MoveItem(index, Location.Down);
            }
        }
        private Boolean CanMoveDown(object objParam)
        {
            WebResource entry = (objParam as ItemList<WebResource>)?.Model;
            IJobRuleContainer rulePart = entry?.GetContainer();
            // The last entry cannot move down. With three items Count - 1 is 2, so index 2 returns
            // false and indices 0 and 1 return true.
            return rulePart != null && rulePart.IndexOf(entry) < rulePart.Count - 1;
        }




        /// <summary>
        /// Method: Delete
        /// </summary>
        private void ActionDelete(object objParam)
        {
            // The delete command is created without a can-execute delegate. A null or foreign
            // parameter leaves rulePart null, and nothing is removed.
            WebResource entry = (objParam as ItemList<WebResource>)?.Model;
            IJobRuleContainer rulePart = entry?.GetContainer();
            if (rulePart != null)
            {
                Int32 index = rulePart.IndexOf(entry);
                // Removal goes through the container the entry reports, not through
                // Rule.WebResources directly.
                rulePart.RemoveAt(index);
            }
        }




        private void _viewWebResources_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }




        /// <summary>
        /// React to a change of data in the Rule to adjust to any competing changes in other supporting model properties
        /// </summary>
        protected override void OnRuleChanged(string propertyName)
        {
            // Adds no reaction of its own and defers to the base handling.
            base.OnRuleChanged(propertyName);
        }
    }
}
