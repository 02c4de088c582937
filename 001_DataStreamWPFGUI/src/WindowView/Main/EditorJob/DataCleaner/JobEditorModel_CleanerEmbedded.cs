/*
 * View model for a job rule that embeds its data cleaner. The constructor opens a handle from the
 * shared cleaner cache and gives it to a viewer model. While a handle is held, the model listens
 * to the document's open-cleaner list and refreshes the viewer when a Replace carries this rule's
 * ID. A change to the rule's CleanerData refreshes the cache entry, and disposal clears the
 * handle, which also removes the listener.
 */
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataStream.Engine.Job.CleanerManagement;
using WelmeLio.Core.Architecture.ZoneManager;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.DataCleaner
{
  public class JobEditorModel_CleanerEmbedded : JobEditorModel_CleanerBase<CleanerReferenceEmbedded>, IEditorPanel
  {
    #region Fields

    /// <summary>
    /// Owns the handle's storage: CleanerHandle reads and writes through this viewer instead of
    /// keeping its own field.
    /// </summary>
    readonly DataApp.Shared.WPFGUI.EditorCleanerGroup.ViewerCleanerModel _viewerCleanerModel;

    #endregion Fields

    #region Constructors

    public JobEditorModel_CleanerEmbedded(ZoneBase modelZone, CleanerReferenceEmbedded ruleEdit) :
      base(modelZone, ruleEdit)
    {
      _viewerCleanerModel = new DataApp.Shared.WPFGUI.EditorCleanerGroup.ViewerCleanerModel();

      // Uses Rule from the base class, so the base constructor must have stored ruleEdit before
      // this line runs.
      CleanerHandle = SharedResources.OpenCleanerCache.Open(Rule);
    }

    #endregion Constructors

    #region Public Properties

    public DataApp.Shared.WPFGUI.Model.OpenCleanerHandle CleanerHandle
    {
      get => _viewerCleanerModel.CleanerHandle;

      private set
      {
        // The equality guard stops repeated assignments from stacking subscriptions or raising
        // change notifications that change nothing.
        if(false == Equals(_viewerCleanerModel.CleanerHandle, value))
        {
          // Unsubscribes before the swap and resubscribes only for a non-null handle, so at most
          // one subscription exists at a time.
          if(null != _viewerCleanerModel.CleanerHandle)
            Document.OpenCleaners.CollectionChanged -= OpenCleaners_CollectionChanged;

          _viewerCleanerModel.CleanerHandle = value;

          if(null != _viewerCleanerModel.CleanerHandle)
            Document.OpenCleaners.CollectionChanged += OpenCleaners_CollectionChanged;

          RaisePropertyChanged(nameof(CleanerHandle));
        }
      }
    }

    public DataApp.Shared.WPFGUI.EditorCleanerGroup.ViewerCleanerModel CleanerViewer => _viewerCleanerModel;

    /// <summary>
    /// Commands are created on first read and then reused, so bindings always see the same
    /// instance.
    /// </summary>
    public System.Windows.Input.ICommand CommandCleanerEdit => _cmdCleanerEdit ?? (_cmdCleanerEdit = new WelmeLio.Core.MVVM.Helper.RelayCommand(ActionCleanerEdit, CanCleanerEdit));
    WelmeLio.Core.MVVM.Helper.RelayCommand _cmdCleanerEdit;

    public System.Windows.Input.ICommand CommandCleanerImport => _cmdCleanerImport ?? (_cmdCleanerImport = new WelmeLio.Core.MVVM.Helper.RelayCommand(ActionCleanerImport, CanCleanerImport));
    WelmeLio.Core.MVVM.Helper.RelayCommand _cmdCleanerImport;

    public System.Windows.Input.ICommand CommandCleanerExport => _cmdCleanerExport ?? (_cmdCleanerExport = new WelmeLio.Core.MVVM.Helper.RelayCommand(ActionCleanerExport, CanCleanerExport));
    WelmeLio.Core.MVVM.Helper.RelayCommand _cmdCleanerExport;
    #endregion Public Properties

    #region Protected Methods

    protected override void DisposeObject()
    {
      // Going through the setter with null detaches the OpenCleaners handler, so the document
      // collection no longer references this model.
      CleanerHandle = null;

      base.DisposeObject();
    }

    #endregion Protected Methods

    #region Private Methods

    void ActionCleanerEdit(object obj)
    {
      Document.CleanerOpen(Rule);
    }

    bool CanCleanerEdit(object obj)
    {
      // Editing requires a rule that reports it can run.
      return (null != Rule) && Rule.CanExecute();
    }

    void ActionCleanerImport(object obj)
    {

    }

    bool CanCleanerImport(object obj)
    {
      return false;
    }

    void ActionCleanerExport(object obj)
    {

    }

    bool CanCleanerExport(object obj)
    {
      return false;
    }

    protected override void OnRuleChanged(string propertyName)
    {
      if(nameof(CleanerReferenceEmbedded.CleanerData) == propertyName)
      {
        // Passes a callback that reopens the cleaner from the rule, so the cache can rebuild its
        // entry from the new embedded data.
        SharedResources.OpenCleanerCache.RefreshEmbedded(Rule, () => Rule.Open());
      }
    }

    void OpenCleaners_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      // Only Replace notifications count; adds, removes and resets are ignored.
      if(System.Collections.Specialized.NotifyCollectionChangedAction.Replace == e.Action)
      {
        // Checks only the first new item and matches it by the rule ID, not by file name.
        if(e.NewItems.Count > 0 && e.NewItems[0] is DataApp.Shared.WPFGUI.Model.Interface.IOpenCleanerRef openInfo && Equals(openInfo.ReferenceID, Rule.ID))
        {
          _viewerCleanerModel.RefreshCleaner();
        }
      }
    }

    #endregion Private Methods
  }
}
