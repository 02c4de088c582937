/*
 * Main window view model that keeps every open document as a page in one bound collection, with
 * PageIndex selecting the current page. Its commands create or open jobs and cleaners (through a
 * file dialog, the quick-job page, a file or a directory), save or close pages, and show the
 * preview window or a side panel. Dialogs and other windows are reached through mediator messages
 * and the view manager. Many changes only set a dirty flag, and a 50 ms dispatcher timer consumes
 * it to refresh page titles, cleaner reference state, the start page and the window title. The
 * cleaner callbacks take the editing page as sender, so that embedded cleaners are saved through
 * their job page and shared cleaner handles stay current.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Macro;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorCleanerGroup;
using DataApp.Shared.WPFGUI.Macro;
using DataApp.Shared.WPFGUI.Model;
using DataApp.Shared.WPFGUI.Shared.Interface;
using DataStream.Engine.Job;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.Engine.Job.Helper;
using DataStream.WPFGUI.Contract;
using DataStream.WPFGUI.Macro;
using DataStream.WPFGUI.Messages;
using DataStream.WPFGUI.Model;
using DataStream.WPFGUI.WindowView.ExecuteJob;
using DataStream.WPFGUI.WindowView.ExecuteJob.Parameters;
using DataStream.WPFGUI.WindowView.Main.Constants;
using DataStream.WPFGUI.WindowView.Main.Helper;
using DataStream.WPFGUI.WindowView.Main.Interface;
using DataStream.WPFGUI.WindowView.Main.Notification.MessageBar;
using DataStream.WPFGUI.WindowView.Main.Panels;
using DataStream.WPFGUI.WindowView.Main.PanelSide;
using DataStream.WPFGUI.WindowView.Options;
using DataStream.WPFGUI.WindowView.Options.Params;
using DataStream.WPFGUI.WindowView.Preview;
using DataStream.WPFGUI.WindowView.Preview.Parameters;
using WelmeLio.ApplicationCore.Boot;
using WelmeLio.ApplicationCore.Boot.Product.Licensing.Constants;
using WelmeLio.ApplicationCore.Boot.Services;
using WelmeLio.ApplicationCore.WPF.Areas.About.Messages;
using WelmeLio.ApplicationCore.WPF.Areas.CheckLicense.Messages;
using WelmeLio.ApplicationCore.WPF.Areas.CheckNetwork.Messages;
using WelmeLio.ApplicationCore.WPF.Areas.CheckVersion.Messages;
using WelmeLio.ApplicationCore.WPF.Areas.ManageLicense.Messages;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.IO.Common;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.WPFGUI.Common;
using WelmeLio.Core.WPFGUI.FileCollection;
using WelmeLio.Core.WPFGUI.Messages;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace DataStream.WPFGUI.WindowView.Main; 
using RelayCommand=WelmeLio.Core.MVVM.Helper.RelayCommand;
using ZoneArea=WelmeLio.Core.Architecture.ZoneManager.ZoneArea;

/// <summary>
/// Holds the page collection for the window and serves as the document and page container that open
/// pages are given, so that they can report cleaner and job changes back through the public
/// callbacks below.
/// </summary>
public class WindowMainModel : WelmeLio.ApplicationCore.WPF.ViewModel.BaseWindowViewModel, IDocumentContainer, IStreamPageContainer {

    #region Declarations

    /// <summary>
    /// Each command field starts as null. Its property getter builds the command on first read and
    /// caches it here, so every later read returns the same instance.
    /// </summary>
    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdMessageBarClose;

    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdJobNew;
    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdJobOpen;
    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdJobFromFile;
    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdJobFromDirectory;
    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdJobBatchFile;
    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdJobQuickOpen;

    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdCleanerNew;
    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdCleanerOpen;

    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdDocumentClose;
    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdDocumentSave;
    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdDocumentSaveAs;
    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdDocumentSaveAll;
    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdShowGuide;
    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdShowPreview;
    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdShowSidePanel;

    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdProcessJob;

    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdShowOptions;
    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdShowAbout;
    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdCheckLicense;
    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdCheckNetwork;
    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdCheckVersion;
    private WelmeLio.Core.MVVM.Helper.RelayCommand _cmdShowLicenseManage;

    /// <summary>
    /// Located in the constructor and set to null in DisposeObject. OnViewActivated checks for null
    /// before using it.
    /// </summary>
    private IAppUpdateService _appUpdateService;

    /// <summary>
    /// These stay null until MRUCleaner_Load or MRUJob_Load copies the shared lists from
    /// SharedResources on first use, through a getter or an add call.
    /// </summary>
    private MRUFileCollection _mruCleanerFiles;
    private MRUFileCollection _mruJobFiles;

    private MessageBarHostModel _messageBarHostModel;
    /// <summary>
    /// Mirror the job and cleaner containers among the pages. _documentPages_CollectionChanged adds
    /// and removes entries, and CleanerChanged and CleanerClosing replace them so that views bound
    /// to a cleaner see its new state.
    /// </summary>
    private readonly OpenCleanerCollection _openCleaners;
    private readonly OpenJobCollection _openJobs;

    private ICleanerResourceService _sharedResource;

    /// <summary>
    /// Index into _documentPages of the selected page. It can fall outside the collection, and
    /// PageCurrent returns null in that case.
    /// </summary>
    private int _pageIndex;
    private readonly WelmeLio.Core.MVVM.ViewModel.BoundCollection<IStreamPage> _documentPages;
    /// <summary>
    /// Dirty flag set by page, cleaner and job changes. The timer tick clears it and does the
    /// deferred refresh, so a burst of changes costs one refresh.
    /// </summary>
    private bool _checkPageState;

    private ISidePanel _currentSidePanel;

    /// <summary>
    /// Non-null only while the preview window is open. ShowPreview reports this, and
    /// ActionPreviewComplete clears it.
    /// </summary>
    private PreviewParameters _previewParameters;

    #endregion //Declarations

    /// <summary>
    /// Enabled only when a message bar host exists and currently has a message to close.
    /// </summary>
    public ICommand CommandMessageBarClose {
        get { return _cmdMessageBarClose ?? (_cmdMessageBarClose = new RelayCommand(ActionMessageBarClose, CanMessageBarClose)); }
    }

    public ICommand CommandJobNew {
        get { return _cmdJobNew ?? (_cmdJobNew = new RelayCommand(ActionJobNew, CanJobNew)); }
    }

    public ICommand CommandJobOpen {
        get { return _cmdJobOpen ?? (_cmdJobOpen = new RelayCommand(ActionJobOpen, CanJobOpen)); }
    }

    /// <summary>
    /// Unlike most of the command properties, this one and the next two are typed as RelayCommand
    /// rather than ICommand.
    /// </summary>
    public RelayCommand CommandJobFromFile {
        get { return _cmdJobFromFile ?? (_cmdJobFromFile = new RelayCommand(ActionJobFromFile, ActionCanJobFromFile)); }
    }

    public RelayCommand CommandJobFromDirectory {
        get { return _cmdJobFromDirectory ?? (_cmdJobFromDirectory = new RelayCommand(ActionJobFromDirectory, ActionCanJobFromDirectory)); }
    }

    public RelayCommand CommandJobBatchFile {
        get { return _cmdJobBatchFile ?? (_cmdJobBatchFile = new RelayCommand(ActionJobBatchFile, ActionCanJobBatchFile)); }
    }

    public ICommand CommandJobQuickOpen {
        get { return _cmdJobQuickOpen ?? (_cmdJobQuickOpen = new RelayCommand(ActionJobQuickOpen, CanJobQuickOpen)); }
    }

    public ICommand CommandCleanerNew {
        get { return _cmdCleanerNew ?? (_cmdCleanerNew = new RelayCommand(ActionCleanerNew, CanCleanerNew)); }
    }

    public ICommand CommandCleanerOpen {
        get { return _cmdCleanerOpen ?? (_cmdCleanerOpen = new RelayCommand(ActionCleanerOpen, CanCleanerOpen)); }
    }

    private void ActionMessageBarClose(object objParam) {
        _messageBarHostModel.CloseMessageBar();
    }

    private bool CanMessageBarClose(object objParam) {
        if (_messageBarHostModel == null) return false;

        return _messageBarHostModel.HaveMessage;
    }

    private void ActionJobNew(object objParams) {
        // Add returns the index of the new page, and assigning it to PageIndex selects that page
        // and notifies the dependent properties.
        PageIndex =  _documentPages.Add(EditorJobModel.Job_New(AreaZone, JobRules.CreateNew(true)));
    }

    private bool CanJobNew(object objParams) {
        return true;
    }

    /// <summary>
    /// The parameter may carry a file path. When the path does not exist, including the empty
    /// default, the open dialog starts in the last opened directory, or in the Personal folder when
    /// that directory is not valid.
    /// </summary>
    private void ActionJobOpen(object objParams) {
        string strFileName = objParams.GetParameter(string.Empty);

        if (!File.Exists(strFileName)) {
            var msgFileOpen = new MsgShowOpenFile {
                Title = "Open Cleaning Job File",
                Filter = "Cleaning Job (*.datajob)|*.datajob|All Files (*.*)|*.*",
                InitialDirectory = FilePathCheck.ValidDirectory(AppFacilities.UserSettings.GetValue("Application/LastFileOpened", string.Empty), Environment.GetFolderPath(Environment.SpecialFolder.Personal)),
            };

            // The name is taken only when a handler answered the message and the user confirmed.
            // Otherwise strFileName keeps its old value, which Job_Open ignores because the file
            // does not exist.
            if (ZoneApplication.Current.Mediator.SendOne<MsgShowOpenFile>(this, msgFileOpen) && msgFileOpen.Proceed)
                strFileName = msgFileOpen.FileName;
        }
        
        Job_Open(strFileName);
    }

    /// <summary>
    /// Enabled with no parameter, which opens the dialog, or with a path to an existing file. A
    /// path to a missing file disables the command.
    /// </summary>
    private bool CanJobOpen(object objParams) {
        string strFileName = objParams.GetParameter(string.Empty);
        if (string.IsNullOrEmpty(strFileName)) return true;
        if (File.Exists(strFileName)) return true;

        return false;
    }

    private void ActionJobFromFile(object objParam) {
        // The default "J" creates a normal job page. "q", in any case (for example "Q" lowers to
        // "q"), fills the quick job page instead.
        string strType = objParam.GetParameter("J");

        var msgFileOpen = new MsgShowOpenFile {
            Title = "Create Job From File",
            Filter = "Tabular Text Files (*.csv, *.psv, *.tsv, *.tab, *.txt)|*.csv;*.psv;*.tsv;*.tab;*.txt|All Files (*.*)|*.*",
            InitialDirectory = FilePathCheck.ValidDirectory(AppFacilities.UserSettings.GetValue("Application/LastFileOpened", string.Empty), Environment.GetFolderPath(Environment.SpecialFolder.Personal)),
        };

        if (ZoneApplication.Current.Mediator.SendOne<MsgShowOpenFile>(this, msgFileOpen) && msgFileOpen.Proceed) {
            switch (strType.ToLower()) {

            case "q":
                // JobQuick_Open selects the single quick page, inserting it first if needed, and
                // returns its index so the page can be read back and given the chosen file.
                IJobQuickContainer editorJobQuick = _documentPages[JobQuick_Open()] as IJobQuickContainer;
                editorJobQuick?.SetFromFile(msgFileOpen.FileName);
                break;

            default:
                // JobCreation.FromFile builds fresh job rules from the chosen tabular file. The
                // new page is added at the end of the collection and selected.
                PageIndex = _documentPages.Add(EditorJobModel.Job_New(AreaZone, JobCreation.FromFile(msgFileOpen.FileName, true)));
                break;
            }
        }
    }

    private bool ActionCanJobFromFile(object objParam) {
        return true;
    }

    private void ActionJobFromDirectory(object objParam) {
        // Same routing as ActionJobFromFile: "q" fills the quick page, and any other value creates
        // a new job page from the selected folder.
        string strType = objParam.GetParameter("J");

        var msgFolderOpen = new MsgShowOpenFolder {
            Description = "Create Job From Directory",
            SelectedPath = FilePathCheck.ValidDirectory(AppFacilities.UserSettings.GetValue("Application/LastFileOpened", string.Empty), Environment.GetFolderPath(Environment.SpecialFolder.Personal))
        };

        if (ZoneApplication.Current.Mediator.SendOne<MsgShowOpenFolder>(this, msgFolderOpen) && msgFolderOpen.Proceed) {
            switch (strType.ToLower()) {

            case "q":
                IJobQuickContainer editorJobQuick = _documentPages[JobQuick_Open()] as IJobQuickContainer;
                editorJobQuick?.SetFromDirectory(msgFolderOpen.SelectedPath);
                break;

            default:
                PageIndex = _documentPages.Add(EditorJobModel.Job_New(AreaZone, JobCreation.FromDirectory(msgFolderOpen.SelectedPath, true)));
                break;
            }
        }
    }

    private bool ActionCanJobFromDirectory(object objParam) {
        return true;
    }

    /// <summary>
    /// Builds a batch file from the current job's rules in the executable directory, then asks for
    /// it to be shown. The parameter defaults to "Yes", and only the exact string "Yes" passes true
    /// as the last argument.
    /// </summary>
    private void ActionJobBatchFile(object objParam) {
        IJobContainer jobContainer = PageCurrent as IJobContainer;
        if (jobContainer != null) {
            string strOpen = objParam.GetParameter("Yes");
            string strFileName = JobBatch.MakeBatchFile(jobContainer.JobRules, AppEnvironment.ExeDirectory, strOpen == "Yes");

            ZoneApplication.Current.Mediator.SendOne<MsgShowFile>(this, new MsgShowFile(strFileName));
        }
    }

    /// <summary>
    /// Enabled only when the current page is a job whose rules file already exists on disk, which a
    /// never-saved job does not have.
    /// </summary>
    private bool ActionCanJobBatchFile(object objParam) {
        IJobContainer jobContainer = PageCurrent as IJobContainer;

        return jobContainer != null && File.Exists(jobContainer.JobRules.FileName);
    }

    private void ActionJobQuickOpen(object objParams) {
        JobQuick_Open();
    }

    private bool CanJobQuickOpen(object objParams) {
        return true;
    }

    private void ActionCleanerNew(object objParams) {
        PageIndex = _documentPages.Add(Cleaner_New(AreaZone));
    }

    private bool CanCleanerNew(object objParams) {
        return true;
    }

    /// <summary>
    /// Same flow as ActionJobOpen, but the dialog starts from the separate last-opened directory
    /// stored for data cleaners.
    /// </summary>
    private void ActionCleanerOpen(object objParams) {
        string strFileName = objParams.GetParameter(string.Empty);
        if (!File.Exists(strFileName)) {
            var msgFileOpen = new MsgShowOpenFile {
                Title = "Open Data Cleaner",
                Filter = "Data Cleaner (*.dataclean)|*.dataclean|All Files (*.*)|*.*",
                InitialDirectory = FilePathCheck.ValidDirectory(AppFacilities.UserSettings.GetValue("Application/LastDataCleanerOpened", string.Empty), Environment.GetFolderPath(Environment.SpecialFolder.Personal)),
            };

            if (ZoneApplication.Current.Mediator.SendOne<MsgShowOpenFile>(this, msgFileOpen) && msgFileOpen.Proceed)
                strFileName = msgFileOpen.FileName;
        }

        Cleaner_Open(strFileName);
    }

    private bool CanCleanerOpen(object objParams) {
        string strFileName = objParams.GetParameter(string.Empty);
        if (string.IsNullOrEmpty(strFileName)) return true;
        if (File.Exists(strFileName)) return true;

        return false;
    }

    #region Document

    public ICommand CommandDocumentClose {
        get { return _cmdDocumentClose ?? (_cmdDocumentClose = new RelayCommand(ActionDocumentClose, CanDocumentClose)); }
    }

    public ICommand CommandDocumentSave {
        get { return _cmdDocumentSave ?? (_cmdDocumentSave = new RelayCommand(ActionDocumentSave, CanDocumentSave)); }
    }

    public ICommand CommandDocumentSaveAs {
        get { return _cmdDocumentSaveAs ?? (_cmdDocumentSaveAs = new RelayCommand(ActionDocumentSaveAs, CanDocumentSaveAs)); }
    }

    public ICommand CommandDocumentSaveAll {
        get { return _cmdDocumentSaveAll ?? (_cmdDocumentSaveAll = new RelayCommand(ActionDocumentSaveAll, CanDocumentSaveAll)); }
    }

    public ICommand CommandShowGuide {
        get { return _cmdShowGuide ?? (_cmdShowGuide = new RelayCommand(ActionShowGuide, CanShowGuide)); }
    }

    public ICommand CommandShowPreview {
        get { return _cmdShowPreview ?? (_cmdShowPreview = new RelayCommand(ActionShowPreview, CanShowPreview)); }
    }

    public ICommand CommandShowSidePanel {
        get { return _cmdShowSidePanel ?? (_cmdShowSidePanel = new RelayCommand(ActionShowSidePanel, CanShowSidePanel)); }
    }

    public ICommand CommandProcessJob {
        get { return _cmdProcessJob ?? (_cmdProcessJob = new RelayCommand(ActionProcessJob, CanProcessJob)); }
    }

    /// <summary>
    /// A null parameter means the current page. Otherwise the parameter must itself be a page. The
    /// order matters: the user confirms first (which may save), then the job's embedded cleaner
    /// pages are closed, then the page closes itself, and finally removing it triggers the
    /// collection handler, which updates the open lists and disposes the page.
    /// </summary>
    private void ActionDocumentClose(object objParams) {
        IStreamPage streamPage = objParams == null ? PageCurrent : objParams as IStreamPage;
        if (streamPage != null) {
            if (Document_ConfirmClose(streamPage)) {
                DocumentPages_CloseRelated(streamPage as IJobContainer);

                streamPage.Document_Close();

                _documentPages.Remove(streamPage);
            }
        }
    }

    /// <summary>
    /// Uses the same page choice as ActionDocumentClose and lets the page decide through ShowClose
    /// whether it may be closed.
    /// </summary>
    private bool CanDocumentClose(object objParams) {
        IStreamPage streamPage = objParams == null ? PageCurrent : objParams as IStreamPage;
        if (streamPage == null) return false;

        return streamPage.ShowClose;
    }

    /// <summary>
    /// When the current page is a cleaner page whose cleaner belongs to an open job page, the job
    /// page is saved in its place. Both pages then get after-save handling, so the MRU lists and
    /// titles of both are refreshed.
    /// </summary>
    private void ActionDocumentSave(object objParams) {
        IStreamPage streamPage = PageCurrent;
        if (streamPage != null) {
            IStreamPage relatedPage = OpenPageHelper.FindCleanerJobPage(_documentPages, SharedResources.OpenCleanerCache, streamPage as EditorCleanerModel);
            if (relatedPage != null) {
                if (relatedPage.Document_Save()) {
                    Document_AfterSave(streamPage);
                    Document_AfterSave(relatedPage);
                }
            }
            else {
                if (streamPage.Document_Save()) {
                    Document_AfterSave(streamPage);
                }
            }
        }
    }

    /// <summary>
    /// The start page is never saveable. Any other page is saveable only while it reports unsaved
    /// changes.
    /// </summary>
    private bool CanDocumentSave(object objParams) {
        IStreamPage streamPage = PageCurrent;
        if (streamPage == null) return false;
        if (streamPage is PageStartModel) return false;

        return streamPage.Document_HasChanged();
    }

    private void ActionDocumentSaveAs(object objParams) {
        IStreamPage streamPage = PageCurrent;
        if ((streamPage != null) && streamPage.Document_SaveAs()) Document_AfterSave(streamPage);
    }

    private bool CanDocumentSaveAs(object objParams) {
        IStreamPage streamPage = PageCurrent;
        if (streamPage == null) return false;
        if (streamPage is PageStartModel) return false;

        return true;
    }

    private void ActionDocumentSaveAll(object objParams) {
        // The changed pages are collected first, so the set stays fixed while saving clears their
        // change flags. Saving stops at the first failure: pages saved before it keep their
        // after-save handling, and later pages stay unsaved.
        List<IStreamPage> pages = _documentPages.Where(page => page.Document_HasChanged()).ToList();

        if (pages.Any()) {
            foreach (IStreamPage streamPage in pages) {
                if (!streamPage.Document_Save()) break;
                Document_AfterSave(streamPage);
            }
        }
    }

    private bool CanDocumentSaveAll(object objParams) {
        return _documentPages.Any(page => page.Document_HasChanged());
    }

    private void ActionShowGuide(object objParams) {
        PageCurrent?.ShowGuide();
    }

    private bool CanShowGuide(object objParams) {
        return PageCurrent != null && !(PageCurrent is PageStartModel);
    }

    /// <summary>
    /// The parameter is an optional bool, and null is treated as true. When the preview side panel
    /// is not active, the first call only switches to it and returns. Opening or closing the
    /// preview window happens on a later call, while that panel is shown.
    /// </summary>
    private void ActionShowPreview(object objParams) {
        var bNewShowPreview = objParams.GetParameter<bool?>(null);

        if (PanelType != SidePanelType.Preview) {
            PanelType = SidePanelType.Preview;
            return;
        }

        _ShowPreview(bNewShowPreview ?? true);
    }

    /// <summary>
    /// Preview needs a job page: both normal and quick job pages count as IJobContainer.
    /// </summary>
    private bool CanShowPreview(object objParams) {
        return PageCurrent is IJobContainer;
    }

    /// <summary>
    /// Lets other views open or close the preview window through the mediator, and always reports
    /// true back to it.
    /// </summary>
    private bool Handler_MsgShowPreview(object sender, MsgShowPreview sourceChanged) {
        _ShowPreview(sourceChanged.Open);

        return true;
    }

    /// <summary>
    /// On the first open, this creates the parameters and shows the preview view with
    /// ActionPreviewComplete as its completion callback. While the preview is already open, it
    /// activates the existing view with the same parameters. With false, it closes the view.
    /// ShowPreview is raised in every case.
    /// </summary>
    private void _ShowPreview(bool openPreview) {
        if (openPreview)
            if (_previewParameters == null) {
                _previewParameters = new PreviewParameters(this);

                ViewManager.ShowView<WindowPreviewModel>(this, re => {
                    re.Parameters = _previewParameters;
                }, ActionPreviewComplete);
            }
            else
                ViewManager.ActivateView<WindowPreviewModel>(this, re => {
                    re.Parameters = _previewParameters;
                });
        else
            ViewManager.CloseView<WindowPreviewModel>(this);

        RaisePropertyChanged(nameof(ShowPreview));
    }

    /// <summary>
    /// Choosing the panel that is already shown toggles it off. For example, sending Preview while
    /// Preview is active sets the panel to None.
    /// </summary>
    private void ActionShowSidePanel(object objParam) {
        var sidePanelType = objParam.GetParameter(SidePanelType.None);
        if (sidePanelType == PanelType) sidePanelType = SidePanelType.None;

        PanelType = sidePanelType;
    }

    /// <summary>
    /// Choosing None is always allowed, so a panel can be closed from any page. Any other panel
    /// type needs the current page to be a job container.
    /// </summary>
    private bool CanShowSidePanel(object objParam) {
        var sidePanelType = objParam.GetParameter(SidePanelType.None);
        var editQuickJobModel = PageCurrent as IJobContainer;

        return sidePanelType == SidePanelType.None || editQuickJobModel != null;
    }

    /// <summary>
    /// Runs when the preview window completes. Clearing the parameters makes the next open create a
    /// new window instead of activating the old one.
    /// </summary>
    private void ActionPreviewComplete(WindowPreviewModel editRuleSetModel, bool? bResult) {
        _previewParameters = null;

        RaisePropertyChanged(nameof(ShowPreview));
    }

    private void ActionProcessJob(object objParams) {
        // Uses the current job page or, when a cleaner page is current, the open job page that
        // owns its cleaner. The execute window is shown inline with that job.
        IJobContainer jobContainer = PageCurrent as IJobContainer ?? OpenPageHelper.FindCleanerJobPage(_documentPages, SharedResources.OpenCleanerCache, PageCurrent as EditorCleanerModel);

        if (jobContainer != null) {
            var parameters = new ExecuteJobParameters(this) {
                JobContainer = jobContainer
            };

            ViewManager.ShowViewInline<WindowExecuteJobModel>(this, re => { re.Parameters = parameters; });
        }
    }

    /// <summary>
    /// Depends only on IsJobPage, so the command is enabled just for normal or quick job pages.
    /// </summary>
    private bool CanProcessJob(object objParams) {
        return IsJobPage;
    }

    #endregion //Document

    #region Actions

    public ICommand CommandActionOptions {
        get { return _cmdShowOptions ?? (_cmdShowOptions = new RelayCommand(ActionOptions)); }
    }

    public ICommand CommandActionAbout {
        get { return _cmdShowAbout ?? (_cmdShowAbout = new RelayCommand(ActionAbout)); }
    }

    public ICommand CommandCheckLicense {
        get { return _cmdCheckLicense ?? (_cmdCheckLicense = new RelayCommand(ActionCheckLicense, CanCheckLicense)); }
    }

    public ICommand CommandCheckNetwork {
        get { return _cmdCheckNetwork ?? (_cmdCheckNetwork = new RelayCommand(ActionCheckNetwork, CanCheckNetwork)); }
    }

    public ICommand CommandCheckVersion {
        get { return _cmdCheckVersion ?? (_cmdCheckVersion = new RelayCommand(ActionCheckVersion)); }
    }

    public ICommand CommandActionManageLicenses {
        get { return _cmdShowLicenseManage ?? (_cmdShowLicenseManage = new RelayCommand(ActionManageLicenses)); }
    }

    private void ActionOptions(object objParam) {
        Options_Show();
    }

    private void ActionAbout(object objParam) {
        Zone.SendOneBubble<MsgShowAbout>(this, new MsgShowAbout());
    }

    private void ActionCheckLicense(object objParam) {
        Zone.SendOneBubble<MsgShowCheckLicense>(this, new MsgShowCheckLicense(true));
    }

    /// <summary>
    /// Enabled only while the application holds full licenses.
    /// </summary>
    private bool CanCheckLicense(object objParam) {
        return AppLicenses.Licenses.HaveFullLicenses();
    }

    private void ActionCheckNetwork(object objParam) {
        Zone.SendOneBubble<MsgShowCheckNetwork>(this, new MsgShowCheckNetwork(true));
    }

    private bool CanCheckNetwork(object objParam) {
        return true;
    }

    private void ActionCheckVersion(object objParam) {
        Zone.SendOneBubble<MsgShowCheckVersion>(this, new MsgShowCheckVersion());
    }

    private void ActionManageLicenses(object objParam) {
        Zone.SendOneBubble<MsgShowManageLicenses>(this, new MsgShowManageLicenses());
    }

    #endregion //Actions

    #region Properties

    private string _strInstanceTitle = "Garridor Data Stream";
    private SidePanelType _sidePanelType = SidePanelType.None;
    private GridLength _intSidePanelWidth = new GridLength(200);

    /// <summary>
    /// Drives the deferred refresh in _timerUpdate_Tick. It is started only outside the designer.
    /// </summary>
    private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();

    /// <summary>
    /// The collection handler is attached before any page exists, so every later add or remove
    /// reaches the open lists. No page is added here, because the PageIndex setter needs Zone, and
    /// Zone is set later in OnZoneChanged.
    /// </summary>
    public WindowMainModel() {
        _appUpdateService = ZoneApplication.Current.Services.Locate<IAppUpdateService>();

        _openCleaners = new OpenCleanerCollection();
        _openJobs = new OpenJobCollection();
        _messageBarHostModel = new MessageBarHostModel(this);

        _documentPages = new WelmeLio.Core.MVVM.ViewModel.BoundCollection<IStreamPage>();
        _documentPages.CollectionChanged += _documentPages_CollectionChanged;

        Application_UpdateTitle();

        if (!InDesignMode()) {
            _timerUpdate.Tick += _timerUpdate_Tick;
            _timerUpdate.Interval = TimeSpan.FromMilliseconds(50);
            _timerUpdate.IsEnabled = true;
        }
    }

    /// <summary>
    /// Detaches the timer and collection handlers, so the disposed model stops reacting to ticks
    /// and page changes.
    /// </summary>
    protected override void DisposeObject() {
        if (!InDesignMode()) {
            _timerUpdate.Tick -= _timerUpdate_Tick;
            _timerUpdate.IsEnabled = false;
        }

        _documentPages.CollectionChanged -= _documentPages_CollectionChanged;
        _appUpdateService = null;

        if (_messageBarHostModel != null) {
            _messageBarHostModel.CurrentBarItem = null; //ensure the timer is disposed
            _messageBarHostModel = null;
        }

        base.DisposeObject();
    }

    /// <summary>
    /// On every activation the clipboard data is checked. The new version message is shown only
    /// when the update service both allows showing it and has an update, and PauseUpdate is then
    /// called on the service.
    /// </summary>
    protected override void OnViewActivated() {
        ClipboardManager.CheckClipboardData();

        if (_appUpdateService != null) {
            if (_appUpdateService.ShouldShowUpdate() && _appUpdateService.HaveUpdate()) {
                _messageBarHostModel.ShowNewVersionMessage();
                _appUpdateService.PauseUpdate();
            }
        }

        base.OnViewActivated();
    }

    protected override void OnZoneChanging() {
        base.OnZoneChanging();
    }

    /// <summary>
    /// Once a zone exists, the model registers itself in the zone registry and subscribes to
    /// MsgShowPreview. It then ensures the start page, which is the first point where PageIndex can
    /// be set, because the setter sends through Zone.Mediator.
    /// </summary>
    protected override void OnZoneChanged() {
        if (Zone != null) {
            Zone.Registery.Set(this);
            Zone.Mediator.Register<MsgShowPreview>(this, Handler_MsgShowPreview);

            DocumentPages_CheckStart();
        }

        base.OnZoneChanged();
    }

    /// <summary>
    /// Located on first use and cached, so later reads reuse the same service.
    /// </summary>
    private ICleanerResourceService SharedResources => _sharedResource ?? (_sharedResource = ZoneApplication.Current.Services.Locate<ICleanerResourceService>());

    public string InstanceTitle {
        get => _strInstanceTitle;
        set => SetAndNotify(ref _strInstanceTitle, value);
    }

    public MessageBarHostModel MessageBar {
        get { return _messageBarHostModel; }
    }

    /// <summary>
    /// Only a real change of index raises the dependent properties and broadcasts
    /// MsgSourceJobChanged to every listener. Setting the same value does nothing.
    /// </summary>
    public int PageIndex {
        get => _pageIndex;
        set {
            if (SetAndNotify(ref _pageIndex, value)) {
                RaisePropertyChanged(nameof(PageCurrent));
                RaisePropertyChanged(nameof(IsJobPage));
                RaisePropertyChanged(nameof(IsCleanerPage));
                RaisePropertyChanged(nameof(CanShowPreview));

                Zone.Mediator.SendAll<MsgSourceJobChanged>(this, new MsgSourceJobChanged());
            }
        }
    }

    public WelmeLio.Core.MVVM.ViewModel.BoundCollection<IStreamPage> Pages {
        get { return _documentPages; }
    }

    /// <summary>
    /// Returns null when PageIndex is outside the collection, for example index 0 while no page
    /// exists.
    /// </summary>
    public IStreamPage PageCurrent {
        get {
            if (_pageIndex >= 0 && _pageIndex < _documentPages.Count)
                return _documentPages[_pageIndex];

            return null;
        }
    }

    public bool IsJobPage {
        get { return PageCurrent is EditorJobModel || PageCurrent is EditorJobQuickModel; }
    }

    public bool IsCleanerPage {
        get { return PageCurrent is EditorCleanerModel; }
    }

    /// <summary>
    /// The setter is private and runs only on a change. Switching to Preview creates a new
    /// throughput panel each time. Switching to any other type clears the panel and closes the
    /// preview window.
    /// </summary>
    public SidePanelType PanelType {
        get => _sidePanelType;

        private set {
            if (!Equals(_sidePanelType, value)) {
                _sidePanelType = value;

                switch (_sidePanelType) {
                case SidePanelType.Preview:
                    SidePanelCurrent = new PanelJobThroughPutModel(Zone);
                    break;

                default:
                    SidePanelCurrent = null;
                    break;
                }

                if (_sidePanelType != SidePanelType.Preview)
                    _ShowPreview(false);
            }
        }
    }

    public ISidePanel SidePanelCurrent {
        get => _currentSidePanel;

        // The new panel is stored as returned by the zone registry. A null panel also closes the
        // preview window, and the visibility and width bindings are refreshed together.
        private set {
            if (!Equals(_currentSidePanel, value)) {
                _currentSidePanel = Zone.Registery.Set(value);
                if (_currentSidePanel == null) {
                    _ShowPreview(false);
                }

                RaisePropertyChanged(nameof(SidePanelCurrent));
                RaisePropertyChanged(nameof(SidePanelVisible));
                RaisePropertyChanged(nameof(SidePanelWidth));
            }
        }
    }

    public bool SidePanelVisible {
        get { return SidePanelCurrent != null; }
    }

    /// <summary>
    /// Reports Auto while no panel is shown, so the column collapses. Setting the width without a
    /// panel is ignored, and widths under 150 are raised to 150 (a width of 120 becomes 150).
    /// </summary>
    public GridLength SidePanelWidth {
        get {
            if (SidePanelCurrent == null) return GridLength.Auto;
            return _intSidePanelWidth;
        }

        set {
            if (SidePanelCurrent == null) return;
            if (value.Value < 150) value = new GridLength(150);

            SetAndNotify(ref _intSidePanelWidth, value);
        }
    }

    /// <summary>
    /// Both MRU getters load the shared list on first read, so binding to them is enough to fill
    /// the menus.
    /// </summary>
    public MRUFileCollection CleanerMRUFiles {
        get {
            MRUCleaner_Load();

            return _mruCleanerFiles;
        }
    }

    public MRUFileCollection JobMRUFiles {
        get {
            MRUJob_Load();

            return _mruJobFiles;
        }
    }

    public OpenCleanerCollection OpenCleaners {
        get { return _openCleaners; }
    }

    public OpenJobCollection OpenJobs {
        get { return _openJobs; }
    }

    #endregion //Properties

    #region Methods

    public void CleanerOpen(CleanerReference cleanerReference) {
        Cleaner_Open(cleanerReference);
    }

    /// <summary>
    /// A lazy iterator over only the enabled, executable references of the job; nothing runs until
    /// it is enumerated. When a page for a reference is open, a clone of the editing page's handle
    /// is yielded, and nothing is yielded when that page is not a cleaner editor or holds no
    /// cleaner. Otherwise the shared cleaner cache opens the reference.
    /// </summary>
    public IEnumerable<OpenCleanerHandle> ResolveJobCleaners(DataStream.Engine.Job.JobRules jobRules) {
        if (jobRules == null) yield break;

        var cleanerReferences = jobRules.CleanerReferences.Where(cref => cref.Enabled && cref.IsExecutable);
        foreach (Engine.Job.CleanerManagement.CleanerReference cleanerReference in cleanerReferences) {
            int intIndex = OpenPageHelper.IndexOfCleanerReference(_documentPages, cleanerReference);
            if (intIndex != -1) {
                var editJob = _documentPages[intIndex] as EditorCleanerModel;
                if (editJob?.DataCleaner != null) 
                    yield return editJob.CleanerHandle.Clone();

                continue;
            }

            yield return SharedResources.OpenCleanerCache.Open(cleanerReference);
        }
    }

    /// <summary>
    /// Setting the flag defers the title and start page refresh to the next timer tick.
    /// </summary>
    public void CleanerChanged(IStreamPage sender) {
        _checkPageState = true;

        // The job panels and the preview that show this cleaner refresh on the Replace.
        if (sender is ICleanerContainer container) _openCleaners.Replace(container);
    }

    /// <summary>
    /// An embedded cleaner is saved by saving the open job page that owns it, and that job save's
    /// result is returned. A non-embedded cleaner, or one whose job page is not open, gets false.
    /// </summary>
    public bool CleanerSaving(IStreamPage sender) {
        if (sender is EditorCleanerModel editorCleaner && editorCleaner.IsEmbedded()) {
            EditorJobModel editorJobModel = OpenPageHelper.FindCleanerJobPage(_documentPages, SharedResources.OpenCleanerCache, editorCleaner.DataCleaner);
            if (editorJobModel != null) return editorJobModel.Document_Save();
        }

        return false;
    }

    /// <summary>
    /// Only a cleaner that has no cache handle yet is handled here, which is the first save of a
    /// new cleaner to a file. Other cleaner pages with the same file name, except the sender, are
    /// closed before the cleaner is wrapped in a shared handle.
    /// </summary>
    public void CleanerSaved(IStreamPage sender) {
        if (sender is EditorCleanerModel editorCleaner) {
            if (editorCleaner.CleanerHandle == null && editorCleaner.DataCleaner != null) {
                //First-time Save as new file name
                OpenPageHelper.CloseAllFileName<EditorCleanerModel>(_documentPages, editorCleaner.DataCleaner.FileName, page => !ReferenceEquals(page, sender));

                editorCleaner.CleanerHandle = SharedResources.OpenCleanerCache.Wrap(editorCleaner.DataCleaner);
            }
        }
    }

    /// <summary>
    /// An embedded cleaner is written back into its owning job page, and the page state is marked
    /// dirty when that job page is found. A file-based cleaner with unsaved changes makes the cache
    /// reload the file from disk, and the open cleaner list is replaced so dependents see the
    /// file's state. The method always returns false.
    /// </summary>
    public bool CleanerClosing(IStreamPage sender) {
        if (sender is EditorCleanerModel editorCleaner) {
            if (editorCleaner.IsEmbedded()) {
                var editorJobModel = OpenPageHelper.SaveCleanerToJobPage(_documentPages, SharedResources.OpenCleanerCache, editorCleaner.DataCleaner);
                if (editorJobModel != null) _checkPageState = true;
            }
            else {
                if (editorCleaner.CleanerHandle.DataCleaner.HasChanged()) {
                    SharedResources.OpenCleanerCache.RefreshExternal(editorCleaner.DataCleaner.FileName, file => DataCleanRules.FromFile(file));
                    _openCleaners.Replace(editorCleaner);
                }
            }
        }

        return false;
    }

    public void JobChanged(EditorJobModel editorJobModel) {
        _checkPageState = true;
    }

    /// <summary>
    /// Shows the limit message only when pages are open, the application is not in full mode and
    /// more than three outputs are queued; for example, 5 tasks gives "3 of 5". In every other case
    /// an empty message is passed.
    /// </summary>
    public void UpdateLiteMessage(int taskCount) {
        if (Pages.Count > 0 && AppLicenses.ApplicationMode != ApplicationMode.Full && taskCount > 3) {
            DocumentFileMacros.Document_ShowMessage(ViewManager, this, $"Data Stream will only process 3 of {taskCount} output files in Lite mode.\nGet Garridor Data Stream PRO for full usage.");
        }
        else {
            DocumentFileMacros.Document_ShowMessage(ViewManager, this, string.Empty);
        }
    }

    public void ResetPanelWidths() {
        _intSidePanelWidth = new GridLength(200);
        RaisePropertyChanged(nameof(SidePanelWidth));
    }

    /// <summary>
    /// Asks once about all changed pages. When closing is confirmed, the preview command runs with
    /// false, which closes the preview window when the preview side panel is active.
    /// </summary>
    public bool ConfirmClose() {
        if (Document_ConfirmClose()) {
            CommandShowPreview.Execute(false);
            return true;
        }

        return false;
    }

    public bool ShowPreview => _previewParameters != null;

    /// <summary>
    /// A missing file is silently ignored. A job already open with the same file name is selected
    /// instead of opened twice, and the file moves into the MRU list. Any exception is logged and
    /// shown in a message.
    /// </summary>
    public void Job_Open(string fileName) {
        try {
            if (File.Exists(fileName)) {
                int intIndex = OpenPageHelper.IndexOfFileName<EditorJobModel>(_documentPages, fileName);
                if (intIndex == -1) intIndex = _documentPages.Add(EditorJobModel.Job_Open(AreaZone, fileName));

                PageIndex = intIndex;

                MRUJob_AddFile(fileName);
            }
        }
        catch (Exception expError) {
            var msgConfirm = new MsgShowMessage {Name = "Open Error", Message = $"The following error occurred opening the Job: '{expError.Message}'."};

            AppLog.Output.WriteError("Open Job Error", expError);
            ZoneApplication.Current.Mediator.SendOne<MsgShowMessage>(this, msgConfirm);
        }
    }

    /// <summary>
    /// Keeps at most one quick job page, inserted at index 0 so it comes before every other page.
    /// Returns -1 when opening fails, after logging the error and showing it.
    /// </summary>
    public int JobQuick_Open() {
        int intIndex = -1;

        try {
            intIndex = OpenPageHelper.FindFirstType<EditorJobQuickModel>(_documentPages);
            if (intIndex == -1) intIndex = _documentPages.Insert(0, new EditorJobQuickModel(AreaZone));

            PageIndex = intIndex;
        }
        catch (Exception expError) {
            var msgConfirm = new MsgShowMessage {Name = "Open Error", Message = $"The following error occurred opening the Job: '{expError.Message}'."};

            AppLog.Output.WriteError("Open Job Error", expError);
            ZoneApplication.Current.Mediator.SendOne<MsgShowMessage>(this, msgConfirm);
        }

        return intIndex;
    }

    /// <summary>
    /// Acts only when the reference can execute. A page already editing the same reference is
    /// reused, and the reference's file name goes into the MRU list.
    /// </summary>
    public void Cleaner_Open(CleanerReference cleanerReference) {
        try {
            if (cleanerReference.CanExecute()) {
                int intIndex = OpenPageHelper.IndexOfCleanerReference(_documentPages, cleanerReference);
                if (intIndex == -1) {
                    intIndex = _documentPages.Add(Cleaner_Open(AreaZone, cleanerReference));
                }

                PageIndex = intIndex;

                MRUCleaner_AddFile(cleanerReference.FileName());
            }
        }
        catch (Exception expError) {
            var msgConfirm = new MsgShowMessage {Name = "Open Error", Message = $"The following error occurred opening the Cleaner: '{expError.Message}'."};

            AppLog.Output.WriteError("Open Cleaner Error", expError);
            ZoneApplication.Current.Mediator.SendOne<MsgShowMessage>(this, msgConfirm);
        }
    }

    /// <summary>
    /// Same reuse by file name as Job_Open, but for cleaner pages; failures are logged and shown.
    /// </summary>
    public void Cleaner_Open(string fileName) {
        try {
            if (File.Exists(fileName)) {
                int intIndex = OpenPageHelper.IndexOfFileName<EditorCleanerModel>(_documentPages, fileName);
                if (intIndex == -1) intIndex = _documentPages.Add(Cleaner_Open(AreaZone, fileName));

                PageIndex = intIndex;

                MRUCleaner_AddFile(fileName);
            }
        }
        catch (Exception expError) {
            var msgConfirm = new MsgShowMessage {Name = "Open Error", Message = $"The following error occurred opening the Cleaner: '{expError.Message}'."};

            AppLog.Output.WriteError("Open Cleaner Error", expError);
            ZoneApplication.Current.Mediator.SendOne<MsgShowMessage>(this, msgConfirm);
        }
    }

    /// <summary>
    /// Builds new rules with the creation defaults, turns undo on, and wraps them in a cache handle
    /// before the page sees them. The returned page is not yet added to the collection.
    /// </summary>
    public EditorCleanerModel Cleaner_New(WelmeLio.Core.Architecture.ZoneManager.ZoneArea zoneArea) {
        DataCleanRules dataRules = DataCleanRules.CreateNew(true);
        CleanerCreation.InitialiseNew(dataRules);
        dataRules.UndoEnabled = true;

        var editorCleaner = new EditorCleanerModel(zoneArea) {
            CleanerHandle = SharedResources.OpenCleanerCache.Wrap(dataRules),
        };

        return editorCleaner;
    }

    public EditorCleanerModel Cleaner_Open(ZoneArea zoneArea, string strFileName) {
        var editorCleaner = new EditorCleanerModel(zoneArea);
        // The cache is given a loader that reads the file. A handle without a cleaner raises
        // FileNotFoundException, which the calling Cleaner_Open catches, logs and shows.
        var openCleaner = SharedResources.OpenCleanerCache.Open(strFileName, () => DataCleanRules.FromFile(strFileName));
        if (openCleaner.DataCleaner == null) throw new FileNotFoundException($"Could not find file '{strFileName}'.", strFileName);
        openCleaner.DataCleaner.UndoEnabled = true;
        editorCleaner.CleanerHandle = openCleaner;

        return editorCleaner;
    }

    public EditorCleanerModel Cleaner_Open(ZoneArea zoneArea, CleanerReference cleanerReference) {
        var editorCleaner = new EditorCleanerModel(zoneArea);
        OpenCleanerHandle openCleaner = SharedResources.OpenCleanerCache.Open(cleanerReference);
        if (openCleaner.DataCleaner == null) throw new FileNotFoundException($"Could not find file '{cleanerReference.FileName()}'.", cleanerReference.FileName());
        openCleaner.DataCleaner.UndoEnabled = true;
        editorCleaner.CleanerHandle = openCleaner;

        return editorCleaner;
    }
    #endregion //Methods

    #region CollectionChanged

    /// <summary>
    /// Runs only while the dirty flag is set. The flag is cleared before the work, so a change made
    /// during the refresh sets it again for the next tick. Each job refreshes the dirty state of
    /// its cleaner references, then each page updates its title, and finally the start page and
    /// window title are checked.
    /// </summary>
    private void _timerUpdate_Tick(object sender, EventArgs e) {
        if (_checkPageState) {
            _checkPageState = false;

            foreach (IStreamPage streamPage in _documentPages) {
                if (streamPage is EditorJobModel editorJob) {
                    OpenCleanerHelper.UpdateReferenceDirty(SharedResources.OpenCleanerCache, editorJob.JobRules);
                }

                streamPage.UpdateTitle();
            }

            DocumentPages_CheckStart();
            Application_UpdateTitle();
        }
    }

    /// <summary>
    /// Every change sets the dirty flag, but only Add and Remove update the open lists. On Remove,
    /// a side panel showing the closing job is cleared, and the page is then disposed when it is
    /// disposable.
    /// </summary>
    private void _documentPages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
        _checkPageState = true;

        switch (e.Action) {
        case NotifyCollectionChangedAction.Add:
            foreach (object item in e.NewItems) {
                IJobContainer jobContainer = item as IJobContainer;
                if (jobContainer != null) _openJobs.Add(jobContainer);

                ICleanerContainer container = item as ICleanerContainer;
                if (container != null) _openCleaners.Add(container);
            }
            break;

        case NotifyCollectionChangedAction.Remove:
            foreach (object item in e.OldItems) {
                IJobContainer jobContainer = item as IJobContainer;
                if (jobContainer != null) {
                    SidePanel_JobClosing(jobContainer);
                    _openJobs.Remove(jobContainer);
                }

                ICleanerContainer container = item as ICleanerContainer;
                if (container != null) _openCleaners.Remove(container);

                IDisposable disposable = item as IDisposable;
                disposable?.Dispose();
            }

            break;
        }
    }

    #endregion //CollectionChanged

    /// <summary>
    /// Counts pages other than the start page, but counts changed pages over all pages. For
    /// example, two job pages with one changed give "2 Open Document(s)" and mark the title as
    /// changed.
    /// </summary>
    private void Application_UpdateTitle() {
        string strTitleAppend = string.Empty;
        bool bPageDocumentChanged = false;

        int intDocCount = _documentPages.Count(page => !(page is PageStartModel));
        if (intDocCount > 0) {
            int intChangedCount = _documentPages.Count(page => page.Document_HasChanged());

            strTitleAppend = $"{intDocCount} Open Document(s)";
            bPageDocumentChanged = intChangedCount > 0;
        }

        InstanceTitle = TitleHelper.MakeApplicationTitle("Garridor Data Stream", strTitleAppend, bPageDocumentChanged);
    }

    /// <summary>
    /// Confirms if the current document should be closed, saving if last chance to save is available and denied
    /// </summary>
    /// <param name="cleanerPage">The current document to check against</param>
    /// <returns>Confirmed close of current document</returns>
    private bool Document_ConfirmClose(IStreamPage cleanerPage) {
        bool bCanClose = true;

        if (cleanerPage != null) {
            //Changed? Check to Save
            if (cleanerPage.Document_HasChanged()) {
                var msgConfirm = new MsgActionConfirmSingle {
                    Name = "Confirm Close",
                    Message = $"The current {cleanerPage.Class} has changed. Would you like to save it?",
                    ShowCancel = true,
                };

                ZoneApplication.Current.Mediator.SendOne<MsgActionConfirmSingle>(this, msgConfirm);
                // Yes saves, and closing then depends on whether the save succeeded. No closes
                // without saving. Cancel keeps the page open.
                if (msgConfirm.Proceed) {
                    bCanClose = cleanerPage.Document_Save();
                }
                else {
                    bCanClose = !msgConfirm.Cancelled;
                }
            }
        }

        return bCanClose;
    }

    /// <summary>
    /// Same choice as the single-page version but for every changed page at once. With Yes, saving
    /// stops at the first failure, and the window then stays open.
    /// </summary>
    private bool Document_ConfirmClose() {
        bool bCanClose = true;

        List<IStreamPage> pages = _documentPages.Where(page => page.Document_HasChanged()).ToList();
        if (pages.Any()) {
            var msgConfirm = new MsgActionConfirmMultiple {
                Name = "Confirm Close",
                Message = @"The following items have changed. Would you like to save them?",
                Items = pages.Select(page => page.Title).ToList(),
                ShowCancel = true,
            };

            ZoneApplication.Current.Mediator.SendOne<MsgActionConfirmMultiple>(this, msgConfirm);
            if (msgConfirm.Proceed) {
                foreach (IStreamPage streamPage in pages) {
                    bCanClose = streamPage.Document_Save();
                    if (!bCanClose) break;
                }
            }
            else {
                bCanClose = !msgConfirm.Cancelled;
            }
        }

        return bCanClose;
    }

    /// <summary>
    /// Adds the saved file to the matching MRU list and runs CleanerChanged, which marks the state
    /// dirty and replaces the page in the open cleaner list.
    /// </summary>
    private void Document_AfterSave(IStreamPage cleanerPage) {
        if (cleanerPage is EditorJobModel) MRUJob_AddFile(cleanerPage.FileName);
        if (cleanerPage is EditorCleanerModel) MRUCleaner_AddFile(cleanerPage.FileName);

        CleanerChanged(cleanerPage);
    }

    /// <summary>
    /// Adds and selects the start page when no pages are open, and removes it once any other page
    /// joins it. For example, the start page plus a new job makes two pages, so the start page is
    /// removed; the start page alone stays.
    /// </summary>
    private void DocumentPages_CheckStart() {
        if (_documentPages.Count == 0) {
            PageIndex = _documentPages.Add(new PageStartModel(Zone));
        }
        else if (_documentPages.Count > 1) {
            _documentPages.RemoveAll(page => page is PageStartModel);
        }
    }

    /// <summary>
    /// Closes and removes the job's embedded cleaner pages without asking. A null job, or one
    /// without rules, returns at once.
    /// </summary>
    private void DocumentPages_CloseRelated(IJobContainer editorJob) {
        var cleaners = editorJob?.JobRules?.CleanerReferences.OfType<CleanerReferenceEmbedded>();
        if (cleaners == null) return;

        foreach (CleanerReferenceEmbedded cleanerReference in cleaners) {
            var intIndex = OpenPageHelper.IndexOfCleanerReference(_documentPages, cleanerReference);
            if (intIndex != -1) {
                _documentPages[intIndex].Document_Close();
                _documentPages.RemoveAt(intIndex);
            }
        }
    }

    /// <summary>
    /// Clears the side panel only when it is showing the job that is closing, so the panel does not
    /// keep a closed job.
    /// </summary>
    private void SidePanel_JobClosing(IJobContainer editorJob) {
        var jobPanel = SidePanelCurrent as ISidePanelPreviewContainer;
        if (Equals(jobPanel?.JobContainer, editorJob)) {
            SidePanelCurrent = null;
        }
    }

    #region Options

    /// <summary>
    /// On OK, the environment and shared resource settings and default values are refreshed before
    /// the settings are saved.
    /// </summary>
    public void Options_Show() {
        var msgParams = new OptionsParams(AppFacilities.AppSettings, AppFacilities.UserSettings);
        var dlgResult = ViewManager.ShowViewInline<WindowOptionsModel>(this, re => {
            re.Parameters = msgParams;
        });

        if (dlgResult.GetValueOrDefault(false)) {
            AppEnvironment.RefreshSettings();
            SharedResources.RefreshSettings();
            SharedResources.RefreshDefaultValues();
            
            AppFacilities.SaveSettings();
        }
    }

    #endregion //Options

    #region MRUManagement

    /// <summary>
    /// An empty name is ignored. Otherwise the list is loaded if needed, the name is added, and the
    /// bound menu property is refreshed.
    /// </summary>
    private void MRUCleaner_AddFile(string fileName) {
        if (string.IsNullOrEmpty(fileName)) return;

        MRUCleaner_Load();
        _mruCleanerFiles.AddEntry(fileName);

        this.RaisePropertyChanged(nameof(CleanerMRUFiles));
    }

    private void MRUCleaner_Load() {
        if (_mruCleanerFiles == null)
            this._mruCleanerFiles = SharedResources.MRUFilesCleaner;
    }

    private void MRUJob_AddFile(string fileName) {
        MRUJob_Load();
        _mruJobFiles.AddEntry(fileName);

        this.RaisePropertyChanged(nameof(JobMRUFiles));
    }

    private void MRUJob_Load() {
        if (_mruJobFiles == null) this._mruJobFiles = SharedResources.MRUFilesJob;
    }

    #endregion //MRUManagement
}
