/*
 * View model for a job rule that points to an external data cleaner file. It keeps a cache handle
 * in a viewer model and listens to the document's open cleaners while a handle is held. It
 * refreshes the viewer when a replaced entry has the same file name as the rule. The open command
 * asks the user for a file through the mediator when the given path does not exist, stores the
 * chosen name on the rule and reopens the handle. Disposal clears the handle, which detaches the
 * listener.
 */
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.Shared.Interface;
using DataStream.Engine.Job.CleanerManagement;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Messages;
using System.Windows.Input;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.DataCleaner
{
  public class JobEditorModel_CleanerExternal : JobEditorModel_CleanerBase<CleanerReferenceExternal>, IEditorPanel
  {
    #region Fields

    RelayCommand _cmdCleanerEdit;
    RelayCommand _cmdCleanerOpen;

    /// <summary>
    /// Holds the cleaner handle that CleanerHandle reads and writes, as well as the state
    /// HaveCleaner reports.
    /// </summary>
    readonly DataApp.Shared.WPFGUI.EditorCleanerGroup.ViewerCleanerModel _viewerCleanerModel;

    #endregion Fields

    #region Constructors

    public JobEditorModel_CleanerExternal(ZoneBase modelZone, CleanerReferenceExternal ruleEdit) :
      base(modelZone, ruleEdit)
    {
      _viewerCleanerModel = new DataApp.Shared.WPFGUI.EditorCleanerGroup.ViewerCleanerModel();

      // Opens the cleaner from the rule's current FileName, so the file name must be set before
      // this call to get a loaded cleaner.
      CleanerHandle = SharedResources.OpenCleanerCache.Open(Rule);
    }

    #endregion Constructors

    #region Public Properties

    public DataApp.Shared.WPFGUI.Model.OpenCleanerHandle CleanerHandle
    {
      get => _viewerCleanerModel.CleanerHandle;

      private set
      {
        // The guard skips same-value assignments, so subscriptions are never doubled and no
        // needless notifications are raised.
        if(false == Equals(_viewerCleanerModel.CleanerHandle, value))
        {
          if(null != _viewerCleanerModel.CleanerHandle)
            Document.OpenCleaners.CollectionChanged -= OpenCleaners_CollectionChanged;

          _viewerCleanerModel.CleanerHandle = value;

          if(null != _viewerCleanerModel.CleanerHandle)
            Document.OpenCleaners.CollectionChanged += OpenCleaners_CollectionChanged;

          RaisePropertyChanged(nameof(CleanerHandle));
          // HaveCleaner is derived from the viewer, so it must be re-announced whenever the handle
          // changes.
          RaisePropertyChanged(nameof(HaveCleaner));
        }
      }
    }

    public DataApp.Shared.WPFGUI.EditorCleanerGroup.ViewerCleanerModel CleanerViewer => _viewerCleanerModel;

    public bool HaveCleaner => _viewerCleanerModel.HaveCleaner;

    /// <summary>
    /// Created on first read and then reused.
    /// </summary>
    public ICommand CommandCleanerEdit => _cmdCleanerEdit ?? (_cmdCleanerEdit = new RelayCommand(ActionCleanerEdit, CanCleanerEdit));

    public ICommand CommandCleanerOpen => _cmdCleanerOpen ?? (_cmdCleanerOpen = new RelayCommand(ActionCleanerOpen, CanCleanerOpen));

    #endregion Public Properties

    #region Protected Methods

    protected override void DisposeObject()
    {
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
      return (null != Rule) && Rule.CanExecute();
    }

    void ActionCleanerOpen(object objParams)
    {
      // Reads the command parameter as a path and uses an empty string when no parameter is given,
      // which then fails the existence check.
      string strPath = objParams.GetParameter(string.Empty);

      // The dialog appears only when the path is missing; an existing path leaves the rule and
      // handle unchanged.
      if(false == System.IO.File.Exists(strPath))
      {
        MsgShowOpenFile msg = new MsgShowOpenFile()
        {
          Title = "Open Data Cleaner",
          Filter = "Data Cleaner (*.dataclean)|*.dataclean|All Files (*.*)|*.*",
          InitialDirectory = WelmeLio.Core.IO.Common.FilePathCheck.ValidDirectory(AppFacilities.UserSettings.GetValue<string>("Application/LastDataCleanerOpened", string.Empty), System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal))
        };

        // Goes on only if a receiver handled the message and the user confirmed a file.
        if(ZoneApplication.Current.Mediator.SendOne(this, msg) && msg.Proceed)
        {
          // FileName is set first because the cache opens the cleaner from the rule's current file
          // name.
          Rule.FileName = msg.FileName;

          // The setter swaps the document subscription and raises CleanerHandle and HaveCleaner.
          CleanerHandle = SharedResources.OpenCleanerCache.Open(Rule);
        }
      }
    }

    bool CanCleanerOpen(object objParams)
    {
      // Always enabled; the action itself decides whether a dialog is needed.
      return true;
    }

    #endregion Private Methods

    void OpenCleaners_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      // Only Replace notifications count; other collection changes are ignored.
      if(System.Collections.Specialized.NotifyCollectionChangedAction.Replace == e.Action)
      {
        // Looks at the first new item only and compares file names with ordinal, case-sensitive
        // equality.
        if(e.NewItems.Count > 0 && e.NewItems[0] is DataApp.Shared.WPFGUI.Model.Interface.IOpenCleanerRef openInfo && string.Equals(openInfo.FileName, Rule.FileName))
        {
          _viewerCleanerModel.RefreshCleaner();
        }
      }
    }
  }
}
