/*
 * Holds the editor's shared, application-wide resources and creates each one on first use. These
 * are the data profiles, cleaner commands, recent-file lists, the associated-file list and a
 * background processor. Change handlers on the loaded collections write each edit back to
 * settings. At start-up the service sets the clipboard and undo temp directories, then queues an
 * undo cleanup and, if enabled, a resource update on the background messenger. The resource update
 * finishes on the display thread, where it merges new profiles and gestures and stores their
 * hashes. Closing the application disposes the processor and detaches the save handlers from the
 * profile and recent-file collections.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Windows;

using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Components;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Collections.Events;
using WelmeLio.Core.Collections.Interfaces;
using WelmeLio.Core.WPFGUI.FileCollection;
using WelmeLio.Core.WPFGUI.SettingsSpecialised;

using DataEdit.WPFGUI.Commands.Macro;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Helper;
using DataEdit.WPFGUI.Tasks;
using DataApp.Shared.Engine.Constant;
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.Engine.Helper;
using DataApp.Shared.WPFGUI.EditorDataCleaner.CommandBind;
using DataApp.Shared.WPFGUI.Macro;
using DataApp.Shared.WPFGUI.Model;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture;
using DataApp.Shared.WPFGUI.Helper;

namespace DataEdit.WPFGUI.Services
  { 
  /// <summary>
  /// Each resource is built by its property getter and kept in a field, so settings are read only
  /// once per object until CloseApplication clears it.
  /// </summary>
  public class DataEditResourceService : IDataEditResourceService, IService, IScopeApplication
    {
    #region Methods

    /// <summary>
    /// Apply the current size limits to the recent file lists
    /// </summary>
    public void RefreshSettings()
      {
      IAppFacilitiesService facilitiesService = _FacilitiesService;

      // Only lists that already exist are resized here; a list not yet built reads the same keys,
      // with a default of 10, when its getter first runs.
      if (_mruFilesLocation != null)
        { _mruFilesLocation.SizeLimit = facilitiesService.UserSettings.GetValue("File/MaxRecentLocations", 10); }

      if (_mruFilesDocument != null)
        { _mruFilesDocument.SizeLimit = facilitiesService.UserSettings.GetValue("File/MaxRecentFiles", 10); }
      }

    #region Messaging

    /// <summary>
    /// Start the file extensions app
    /// </summary>
    public void ShowFileExtensions()
      {
      // Only one copy is launched at a time: while _procFileAsc is set, further calls do nothing,
      // and the field is cleared when the process exits or fails to start.
      if (_procFileAsc == null)
        {
        // The tool is expected beside the running executable, in the directory given by the
        // environment service.
        string pathApp = _EnvironmentService.ExeDirectory + Path.DirectorySeparatorChar + "DataEdit.Extensions.WPFGUI.exe";

        try
          {
          _procFileAsc = new Process();
          _procFileAsc.StartInfo.FileName = pathApp;
          // through the shell, so Windows can ask for the rights the tool's manifest requires
          _procFileAsc.StartInfo.UseShellExecute = true;

          // Process raises Exited only when EnableRaisingEvents is true; without it the field
          // would never be cleared and the tool could not be opened again.
          _procFileAsc.EnableRaisingEvents = true;
          _procFileAsc.Exited += ProcFileAsc_Exited;

          _procFileAsc.Start();
          }
        catch (Exception ex)
          {
          // A failed start is logged and the Process object is released, so a later call can try
          // again.
          AppLog.Output.WriteError("Opening file Extensions", "Execution Context", ex);

          CloseFileExtensions();
          }
        }
      }
    /// <summary>
    /// Close the file extensions app
    /// </summary>
    private void ProcFileAsc_Exited(object sender, EventArgs e)
      {
      CloseFileExtensions();
      }
    /// <summary>
    /// Detaches the handler before disposing so the released Process keeps no reference to this
    /// service; does nothing when no process is held.
    /// </summary>
    private void CloseFileExtensions()
      {
      if (_procFileAsc != null)
        {
        _procFileAsc.Exited -= ProcFileAsc_Exited;

        _procFileAsc.Dispose();
        _procFileAsc = null;
        }
      }
    /// <summary>
    /// Start the process to clean up any old undo files
    /// </summary>
    public void StartUndoCleanUp(string documentID = null)
      {
      UndoCleanUpMessage msgCleanUp = new UndoCleanUpMessage();

      // CapturePathRoot is assigned in StartApplication just before that method calls here, so a
      // call made before start-up would send whatever value the root holds then.
      msgCleanUp.DirectoryPath = CaptureFactory.CapturePathRoot;

      // With no document ID, the message carries an empty ID and HoursToKeep of 1; a given ID is
      // sent with HoursToKeep of 0.
      if (string.IsNullOrEmpty(documentID))
        {
        msgCleanUp.DocumentID = string.Empty;
        msgCleanUp.HoursToKeep = 1;
        }
      else
        {
        msgCleanUp.DocumentID = documentID;
        msgCleanUp.HoursToKeep = 0;
        }
      
      // TaskUndoCleanUp runs through the background messenger, and EndUndoCleanUp is passed as the
      // callback that receives its reply.
      Background.Messenger.Start<TaskUndoCleanUp, UndoCleanUpMessage, UndoCleanUpReply>(msgCleanUp, EndUndoCleanUp);
      }
    /// <summary>
    /// Handle the completion of the undo clean up
    /// </summary>
    private void EndUndoCleanUp(ITracker<UndoCleanUpReply> trackerCleanUp)
      {
      // The log entry has the cleaned directory in quotes on one line, then the count, for example
      // "3 directories removed".
      LogMessageBuilder build = new LogMessageBuilder("Undo cleanup", MessageType.Asynchronous);

      build.Write("'");
      build.Write(trackerCleanUp.Result.DirectoryPath);
      build.WriteLine("'");

      build.Write(trackerCleanUp.Result.DirectoriesRemoved);
      build.WriteLine(" directories removed");

      AppLog.Output.Write(build);
      }
    /// <summary>
    /// Start a resource update
    /// </summary>
    public void StartResourceUpdate()
      {
      // Check the options to see if this feature is enabled
      IAppFacilitiesService facilitiesService = _FacilitiesService;

      // Off by default: unless AppSettings turns the feature on, no message is sent.
      bool blnEnabled = facilitiesService.AppSettings.GetValue("Administration/ResourceUpdates/Enable", false);

      if (blnEnabled)
        {
        IAppEnvironmentService environService = _EnvironmentService;

        // Source path, names and merge modes come from AppSettings, while the last applied hashes
        // come from UserSettings; EndResourceUpdateSync writes the reply's hashes back to those
        // same user keys.
        ResourceUpdateMessage msg = new ResourceUpdateMessage()
          {
          SourcePath = facilitiesService.AppSettings.GetValue<string>("Administration/ResourceUpdates/RootPath", string.Empty),

          ProfileName = facilitiesService.AppSettings.GetValue<string>("Administration/ResourceUpdates/ProfileName", string.Empty),
          ProfileMode = facilitiesService.AppSettings.GetValue<ImportMergeMode>("Administration/ResourceUpdates/ProfileMode", ImportMergeMode.Add),
          ProfileLastHash = facilitiesService.UserSettings.GetValue("Administration/ResourceUpdates/ProfileHash", string.Empty),

          CommandName = facilitiesService.AppSettings.GetValue<string>("Administration/ResourceUpdates/CommandName", string.Empty),
          CommandMode = facilitiesService.AppSettings.GetValue<ImportMergeMode>("Administration/ResourceUpdates/CommandMode", ImportMergeMode.Add),
          CommandLastHash = facilitiesService.UserSettings.GetValue("Administration/ResourceUpdates/CommandHash", string.Empty),

          TargetPath = FilePath.Root_GetPath(environService)
          };

        Background.Messenger.Start<TaskResourceUpdate, ResourceUpdateMessage, ResourceUpdateReply>(msg, EndResourceUpdate);
        }
      }
    /// <summary>
    /// Handle the completion of the resource update
    /// </summary>
    /// <remarks>
    /// This message will be on a separate thread to the display
    /// </remarks>
    private void EndResourceUpdate(ITracker<ResourceUpdateReply> tracker)
      {
      // The reply arrives on another thread, so BeginInvoke queues the apply step on the WPF
      // dispatcher and returns without waiting for it.
      Application.Current.Dispatcher.BeginInvoke(new Action<ITracker<ResourceUpdateReply>>(EndResourceUpdateSync), tracker);
      }
    /// <summary>
    /// Apply the results of the resource update
    /// </summary>
    /// <remarks>
    /// This runs on the display thread
    /// </remarks>
    private void EndResourceUpdateSync(ITracker<ResourceUpdateReply> trackerCleanUp)
      {
      IAppEnvironmentService environService = _EnvironmentService;
      IAppFacilitiesService facilitiesService = _FacilitiesService;

      try
        {
        ResourceUpdateReply reply = trackerCleanUp.Result;

        // Profile
        if (!string.IsNullOrEmpty(reply.ProfileUpdate))
          {
          // The old collection is detached before it is replaced, so its changes no longer trigger
          // a save; the handler is attached again to the merged collection below.
          if (_dataProfiles != null)
            {
            _dataProfiles.CollectionChanged -= _dataProfiles_CollectionChanged;
            _dataProfiles = null;
            }

          _dataProfiles = DataProfileHelperLocal.LoadProfilesMerge(environService, reply.ProfileUpdate, reply.ProfileMode);

          _dataProfiles.CollectionChanged += _dataProfiles_CollectionChanged;

          // The hash is stored only after the merge returns, so an exception in the merge leaves
          // the previous hash in place.
          facilitiesService.UserSettings.SetValue("Administration/ResourceUpdates/ProfileHash", reply.ProfileHash);
          }

        if (!string.IsNullOrEmpty(reply.CommandUpdate))
          {
          // Gestures are merged with the mode sent back in the reply, and their hash is saved only
          // after the merge has returned.
          GestureMacros.LoadGesturesMerge(environService, reply.CommandUpdate, reply.CommandMode);

          facilitiesService.UserSettings.SetValue("Administration/ResourceUpdates/CommandHash", reply.CommandHash);
          }
        }
      catch (Exception ex)
        {
        // The exception is printed and then rethrown with its original stack, so the log entry
        // below is not written.
        Console.WriteLine(ex);
        throw;
        }

      LogMessageBuilder build = new LogMessageBuilder("Resource Update", MessageType.Asynchronous);

      build.WriteLine("'");
      build.WriteLine(" directories removed");

      AppLog.Output.Write(build);
      }

    #endregion
    #endregion
    #region IScopeApplication

    /// <summary>
    /// Nothing is prepared at this stage; all setup happens in StartApplication.
    /// </summary>
    void IScopeApplication.InitialiseApplication()
      {
      }
    void IScopeApplication.StartApplication()
      {
      IAppEnvironmentService environService = _EnvironmentService;

      // Join the caches
      DataApp.Shared.WPFGUI.Macro.ClipboardManager.TempDataPath = environService.MakeApplicationTempDirectory("ClipStore");
      // The undo store must be set before StartUndoCleanUp, because that method reads
      // CaptureFactory.CapturePathRoot into its message.
      CaptureFactory.CapturePathRoot = environService.MakeApplicationTempDirectory("UndoStore");

      // Undo Clean up
      this.StartUndoCleanUp();

      // Resource Updates
      this.StartResourceUpdate();
      }
    /// <summary>
    /// Disposes the private processor and detaches the save handlers from the profile and
    /// recent-file lists before dropping them, so later edits to those objects no longer write to
    /// settings.
    /// </summary>
    void IScopeApplication.CloseApplication(Exception expError)
      {
      if (_backgroundProcessor != null)
        {
        _backgroundProcessor.Dispose();
        _backgroundProcessor = null;
        }

      // Profiles
      if (_dataProfiles != null)
        {
        _dataProfiles.CollectionChanged -= _dataProfiles_CollectionChanged;
        _dataProfiles = null;
        }

      // File Lists
      if (_mruFilesLocation != null)
        {
        _mruFilesLocation.CollectionChanged -= _mruFilesLocation_CollectionChanged;
        _mruFilesLocation = null;
        }
      if (_mruFilesDocument != null)
        {
        _mruFilesDocument.CollectionChanged -= _mruFilesDocument_CollectionChanged;
        _mruFilesDocument = null;
        }
      }

    #endregion
    #region Events subscribed

    /// <summary>
    /// Any profile change writes the whole list back and discards the cached FileListCompiler,
    /// because AscociatedFiles builds it from DataProfiles; the next read rebuilds it.
    /// </summary>
    private void _dataProfiles_CollectionChanged(IObservableCollectionIndexed<DataProfile> sender, CollectionChangeEventIndexedEventArgs<DataProfile> args)
      {
      // Save the new list into user settings
      DataProfileHelperLocal.SaveProfiles(_EnvironmentService, _dataProfiles);

      _fileListCompiler = null;
      }

    /// <summary>
    /// Saves the full command list and also clears the compiler, so the next AscociatedFiles read
    /// builds a fresh one.
    /// </summary>
    private void _cleanerCommands_CollectionChanged(IObservableCollectionIndexed<CleanerCommand> sender, CollectionChangeEventIndexedEventArgs<CleanerCommand> args)
      {
      CleanerCommandHelperLocal.SaveCleanerCommands(_EnvironmentService, _cleanerCommands);

      _fileListCompiler = null;
      }
    /// <summary>
    /// Each change rewrites the whole list under its own section, MRUListLocation or
    /// MRUListDocument, which the matching getter reads back at load.
    /// </summary>
    private void _mruFilesLocation_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
      General.FileListWrite(_FacilitiesService.UserSettings, "MRUListLocation", "MRU", _mruFilesLocation);
      }
    private void _mruFilesDocument_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
      General.FileListWrite(_FacilitiesService.UserSettings, "MRUListDocument", "MRU", _mruFilesDocument);
      }

    #endregion
    #region Properties

    public DataProfileCollection DataProfiles
      {
      get
        {
        if (_dataProfiles == null)
          {
          IAppEnvironmentService environService = _EnvironmentService;

          // The handler is attached only after loading, so building the collection does not
          // trigger a save of what was just read.
          _dataProfiles = DataProfileHelperLocal.LoadProfiles(environService);

          _dataProfiles.CollectionChanged += _dataProfiles_CollectionChanged;
          }

        return _dataProfiles;
        }
      }

    /// <summary>
    /// Profile-defined extensions are added before the standard ones; reading DataProfiles here may
    /// load the profiles first.
    /// </summary>
    public FileListCompiler AscociatedFiles
      {
      get
        {
        if (_fileListCompiler == null)
          {
          _fileListCompiler = new FileListCompiler();

          // File Asociates
          FileListCompilerHelper.AddSettingExtensions(_fileListCompiler, DataProfiles);
          FileListCompilerHelper.AddStandardExtensions(_fileListCompiler);
          }

        return _fileListCompiler;
        }
      }

    public CleanerCommandCollection CleanerCommands
      {
      get
        {
        if (_cleanerCommands == null)
          {
          IAppEnvironmentService environService = _EnvironmentService;

          _cleanerCommands = CleanerCommandHelperLocal.LoadCleanerCommands(environService);

          _cleanerCommands.CollectionChanged += _cleanerCommands_CollectionChanged;
          }

        return _cleanerCommands;
        }
      }

    public OpenCleanerCache OpenCleanerCache
      {
      get
        {
        if (_openCleaners == null)
          { _openCleaners = new OpenCleanerCache(); }


        return _openCleaners;
        }
      }

    public MRUFileCollection MRUFilesLocation
      {
      get
        {
        if (_mruFilesLocation == null)
          {
          IAppFacilitiesService facilitiesService = _FacilitiesService;

          // The limit is read once at construction, and RefreshSettings applies later changes to
          // it.
          int Limit = facilitiesService.UserSettings.GetValue("File/MaxRecentLocations", 10);

          _mruFilesLocation = new MRUFileCollection(Limit);

          // Saved entries are read before the handler is attached, so filling the list does not
          // write it straight back to settings.
          General.FileListRead(facilitiesService.UserSettings, "MRUListLocation", _mruFilesLocation);

          _mruFilesLocation.CollectionChanged += _mruFilesLocation_CollectionChanged;
          }

        return _mruFilesLocation;
        }
      }
    public MRUFileCollection MRUFilesDocument
      {
      get
        {
        if (_mruFilesDocument == null)
          {
          IAppFacilitiesService facilitiesService = _FacilitiesService;

          int Limit = facilitiesService.UserSettings.GetValue("File/MaxRecentFiles", 10);

          _mruFilesDocument = new MRUFileCollection(Limit);

          General.FileListRead(facilitiesService.UserSettings, "MRUListDocument", _mruFilesDocument);

          _mruFilesDocument.CollectionChanged += _mruFilesDocument_CollectionChanged;
          }

        return _mruFilesDocument;
        }
      }



    public Background SharedProcessor
      {
      get 
        {
        if (_backgroundProcessor == null)
          {
          // At least four threads, more on larger machines: 2 cores gives 4 and 16 cores gives 16.
          int threads = Math.Max(4, Environment.ProcessorCount);

          // The instance created here is the one CloseApplication disposes; after that, the next
          // read creates a new one.
          _backgroundProcessor = Background.CreatePrivate(System.Threading.ThreadPriority.Highest, threads);
          }

        return _backgroundProcessor;
        }
      }

    #endregion
    #region Fields

    /// <summary>
    /// Filled on first use by _EnvironmentService and _FacilitiesService; the methods read the
    /// services through those properties.
    /// </summary>
    private IAppEnvironmentService _environmentService;
    private IAppFacilitiesService _facilitiesService;

    private DataProfileCollection _dataProfiles;

    private FileListCompiler _fileListCompiler;

    private CleanerCommandCollection _cleanerCommands;
    private OpenCleanerCache _openCleaners;

    private MRUFileCollection _mruFilesLocation;
    private MRUFileCollection _mruFilesDocument;

    private Background _backgroundProcessor;

    /// <summary>
    /// Set while the extensions tool launched by ShowFileExtensions is running, and cleared by
    /// CloseFileExtensions.
    /// </summary>
    private Process _procFileAsc;

    #endregion
    #region Properties - Privates

    private IAppEnvironmentService _EnvironmentService
      {
      get
        {
        // The service is resolved through the application's locator the first time it is needed,
        // not at construction, and is then reused.
        if (_environmentService == null)
          { _environmentService = ApplicationInstance.Current.Services.Locate<IAppEnvironmentService>(); }

        return _environmentService;
        }
      }
    private IAppFacilitiesService _FacilitiesService
      {
      get
        {
        if (_facilitiesService == null)
          { _facilitiesService = ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>(); }

        return _facilitiesService;
        }
      }

    #endregion
    }
  }
