/*
 * Sub-panel model for ratio splits. It shows the shape's buckets through a bound view collection,
 * linked to the rule's bucket list by an adaptor, and offers commands to add a default bucket or
 * delete one. Both commands edit the rule's bucket list, not the view list.
 */
using DataTools.Engine.Helper;
using DataTools.Engine.Operation.Definition.RowSplit;
using DataTools.Engine.Operation.Definition.RowSplit.Model;
using DataTools.WPFGUI.WindowView.Main.Interface;
using DataTools.WPFGUI.WindowView.Main.PanelEdit.SubPanels.Shared;
using WelmeLio.Core.Collections.List.Indexed;
using WelmeLio.Core.MVVM.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ListSync;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.Text.Helper;
using System.Collections.Specialized;
using System.Windows.Input;

namespace DataTools.WPFGUI.WindowView.Main.PanelEdit.SubPanels.SplitRow;

public class SubSplitRow_RatioModel : SubSplitRow_BaseModel<SplitShape_RowRatio>
{

    private readonly ListEntryCollection<SplitShape_RowRatio.AllocationType> _allocationTypes = new ListEntryCollection<SplitShape_RowRatio.AllocationType>();
    /// <summary>
    /// Each bucket is wrapped in an item the view binds to; ActionDelete receives such a wrapper as
    /// its parameter.
    /// </summary>
    private readonly BoundItemCollection<RatioBucket, ItemList<RatioBucket>> _viewRatioBuckets = new BoundItemCollection<RatioBucket, ItemList<RatioBucket>>(rule => new ItemSelect<RatioBucket>(rule));
    private ObservableToBoundAdaptor<RatioBucket, ItemList<RatioBucket>> _viewRatioBucketsAdaptor;

    private RelayCommand _cmdAddColumn;
    private RelayCommand _cmdDelete;

    public SubSplitRow_RatioModel(IPanelEdit panelEdit,
        SplitShape_RowRatio ruleEdit) : base(panelEdit, ruleEdit)
    {
        // The adaptor is built on the rule's own Buckets, the same list that the add and delete
        // commands change.
        _viewRatioBucketsAdaptor = new ObservableToBoundAdaptor<RatioBucket, ItemList<RatioBucket>>(ruleEdit.Buckets, _viewRatioBuckets, true);
        _viewRatioBuckets.CollectionChanged += _viewRatioBuckets_CollectionChanged;
    }

    protected override void DisposeObject()
    {
        _viewRatioBuckets.CollectionChanged -= _viewRatioBuckets_CollectionChanged;
        base.DisposeObject();
    }

    public override string Title
    {
        get => "Split Column";
    }

    /// <summary>
    /// Allocation type entries offered to the view; this model does not fill the collection itself.
    /// </summary>
    public ListEntryCollection<SplitShape_RowRatio.AllocationType> AllocationTypes
    {
        get => _allocationTypes;
    }

    public BoundItemCollection<RatioBucket, ItemList<RatioBucket>> ViewBuckets
    {
        get => _viewRatioBuckets;
    }

    public override bool PeriodCallback()
    {
        return false;
    }

    public override void SaveSettings()
    {
    }

    public ICommand CommandAddColumn
    {
        get => _cmdAddColumn ?? (_cmdAddColumn = new RelayCommand(ActionAddColumn, CanAddColumn));
    }

    public RelayCommand CommandDelete
    {
        get => _cmdDelete ?? (_cmdDelete = new RelayCommand(ActionDelete));
    }

    /// <summary>
    /// The new bucket has RatioBucket's default name and size and goes straight into Rule.Buckets.
    /// </summary>
    private void ActionAddColumn(object objParam)
    {
        RatioBucket newBucket = null;

        newBucket = new RatioBucket();
        Rule.Buckets.Add(newBucket);
    }

    private bool CanAddColumn(object objParam)
    {
        return true;
    }

    /// <summary>
    /// Parameters other than a bucket wrapper are ignored. The bucket is removed by position from
    /// the list that GetContainer returns for it.
    /// </summary>
    private void ActionDelete(object? objParam)
    {
        ItemList<RatioBucket>? item = objParam as ItemList<RatioBucket>;

        if (item is not null)
        {
            var list = item.Model.GetContainer();

            var index = list.IndexOf(item.Model);
            list.RemoveAt(index);
        }
    }

    private void _viewRatioBuckets_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
    }
}
