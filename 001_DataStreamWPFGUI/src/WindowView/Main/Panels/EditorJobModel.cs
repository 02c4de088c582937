/*
 * Edits one job of data rules as a view model. Each of the six rule lists of a JobRules object
 * (source containers, source profiles, cleaner references, output containers, output formats and
 * output loggers) is mirrored by an ObservableToBoundAdaptor into a selectable bound collection
 * that the panels bind to. Selecting items in one collection clears the other five, records that
 * collection as the current view and swaps the centre editor panel to match. Relay commands add
 * rules by type key and cut, copy, paste, duplicate, delete, reorder, undo and redo them, wrapping
 * multi-step edits in one undo batch on the job. A job is attached through the JobRules setter
 * after construction, as Job_New and Job_Open do, and every command stays disabled until then.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Input;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorCleanerGroup.Constants;
using DataApp.Shared.WPFGUI.Helper;
using DataApp.Shared.WPFGUI.Shared.Interface;
using DataStream.Engine.Job;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.Engine.Job.Constant;
using DataStream.Engine.Job.Events;
using DataStream.Engine.Job.Helper;
using DataStream.Engine.Job.Interface;
using DataStream.Engine.Job.Rules.OutputContainer.Containers;
using DataStream.Engine.Job.Rules.OutputContainer.Shared;
using DataStream.Engine.Job.Rules.OutputFormat.Formatters;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;
using DataStream.Engine.Job.Rules.OutputLogger.Loggers;
using DataStream.Engine.Job.Rules.OutputLogger.Shared;
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
using DataStream.Engine.Job.Rules.SourceContainer.Shared;
using DataStream.Engine.Job.Rules.SourceProfile.Profiles;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using DataStream.WPFGUI.Contract;
using DataStream.WPFGUI.Macro;
using DataStream.WPFGUI.Mapper;
using DataStream.WPFGUI.WindowView.Main.EditorJob.Shared;
using DataStream.WPFGUI.WindowView.Main.Interface;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Collections.Interfaces;
using WelmeLio.Core.ActionUndoStructure.Interfaces;
using WelmeLio.Core.IO.Common;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ListSync;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using WelmeLio.Core.MVVM.ViewModelList.Events;
using WelmeLio.Core.MVVM.ViewModelList.Interface;
using WelmeLio.Core.WPFGUI.Messages;
using ZoneArea = WelmeLio.Core.Architecture.ZoneManager.ZoneArea;
using static WelmeLio.ApplicationCore.WPF.Helper.EnvironmentHelper;

namespace DataStream.WPFGUI.WindowView.Main.Panels
{
   /// <summary>
   /// A model is built empty by the constructor and a job is attached afterwards through the
   /// private JobRules setter. Only the static Job_New and Job_Open factories, Document_Close and
   /// DisposeObject reach that setter; the IStreamPage members then save, save-as and close the
   /// job, and Title tracks its file name and changed state.
   /// </summary>
   public class EditorJobModel : BaseComponentViewModel, IStreamPage, IJobContainer
   {
      // Command
      private RelayCommand _cmdAddSourceContainer;
      /// <summary>
      /// Each command is created on the first read of its public ICommand property and cached in
      /// its field, so bindings always get the same instance.
      /// </summary>
      private RelayCommand _cmdAddSourceProfile;
      private RelayCommand _cmdAddCleanerReference;
      private RelayCommand _cmdAddOutputContainer;
      private RelayCommand _cmdAddOutputFormat;
      private RelayCommand _cmdAddOutputLogger;

      private RelayCommand _cmdCut;
      private RelayCommand _cmdCopy;
      private RelayCommand _cmdPaste;
      private RelayCommand _relayCmdDuplicate;
      private RelayCommand _relayCmdDelete;
      private RelayCommand _relayCmdMoveUp;
      private RelayCommand _relayCmdMoveDown;
      private RelayCommand _relayCmdUndo;
      private RelayCommand _relayCmdRedo;

      // Resource
      private ICleanerResourceService _sharedResource;
         
      // Member
      private string _strInstanceTitle = "New Job";
      /// <summary>
      /// The job being edited; null while no job is open, which HaveJob and every can-execute
      /// predicate test.
      /// </summary>
      private JobRules _jobRules;
      /// <summary>
      /// Cached document host, located in the Zone on the first read of Document.
      /// </summary>
      private IDocumentContainer _documentContainer;

      /// <summary>
      /// Created once in the constructor and kept for the model's lifetime, so bindings to it
      /// survive when jobs are swapped.
      /// </summary>
      private readonly BoundItemCollectionSelect<RuleSource_Base, ItemSelect<RuleSource_Base>> _viewSourceContainerRules;
      /// <summary>
      /// Links the job's SourceContainers list to the bound collection. The JobRules setter
      /// rebuilds it for each job and disposes it when the job is replaced or cleared; the other
      /// five adaptor fields below follow the same pattern.
      /// </summary>
      private ObservableToBoundAdaptor<RuleSource_Base, ItemSelect<RuleSource_Base>> _viewSourceContainerSyncAdaptor;
      
      private readonly BoundItemCollectionSelect<RuleProfile_Base, ItemSelect<RuleProfile_Base>> _viewSourceProfileRules;
      private ObservableToBoundAdaptor<RuleProfile_Base, ItemSelect<RuleProfile_Base>> _viewSourceProfileSyncAdaptor;
      
      private readonly BoundItemCollectionSelect<CleanerReference, ItemSelect<CleanerReference>> _viewCleanerReferenceRules;
      private ObservableToBoundAdaptor<CleanerReference, ItemSelect<CleanerReference>> _viewCleanerReferenceSyncAdaptor;

      private readonly BoundItemCollectionSelect<RuleOutput_Base, ItemSelect<RuleOutput_Base>> _viewOutputContainerRules;
      private ObservableToBoundAdaptor<RuleOutput_Base, ItemSelect<RuleOutput_Base>> _viewOutputContainerSyncAdaptor;
      
      private readonly BoundItemCollectionSelect<RuleFormat_Base, ItemSelect<RuleFormat_Base>> _viewOutputFormatRules;
      private ObservableToBoundAdaptor<RuleFormat_Base, ItemSelect<RuleFormat_Base>> _viewOutputFormatSyncAdaptor;
      
      private readonly BoundItemCollectionSelect<RuleLogger_Base, ItemSelect<RuleLogger_Base>> _viewOutputLoggerRules;
      private ObservableToBoundAdaptor<RuleLogger_Base, ItemSelect<RuleLogger_Base>> _viewOutputLoggerSyncAdaptor;

      /// <summary>
      /// Bound collection whose selection changed last. It drives EditRuleSelected, the read-only
      /// check, operation targets and moving, and is null until the first selection change.
      /// </summary>
      private IBoundItemCollectionSelect _viewCurrent;
      /// <summary>
      /// Editor shown in the centre. It is added to the Zone registry on assignment and destroyed
      /// there when replaced.
      /// </summary>
      private IEditorPanel _currentCenterPanel;
      
      /// <summary>
      /// Expanded state of each of the six rule panels, set by ExpandPopulated and by the add
      /// actions.
      /// </summary>
      private bool _showSourceContainers;
      private bool _showSourceProfiles;
      private bool _showDataCleaners;
      private bool _showOutputContainers;
      private bool _showOutputFormats;
      private bool _showOutputLoggers;
      /// <summary>
      /// Re-entrancy guard for the six SelectionChanged handlers. While one handler clears the
      /// other collections, any handler that clearing triggers returns at once.
      /// </summary>
      private bool _selectionUpdating;
      /// <summary>
      /// Rule category holding the selection; it feeds the Selected highlight flag.
      /// </summary>
      private JobClass _classCurrent;
      /// <summary>
      /// Rule category the UI asks to highlight; it feeds the Highlight flag.
      /// </summary>
      private JobClass _classHighlight;


      public EditorJobModel(ZoneBase modelZone)
                : base(modelZone)
      {
         // Each collection wraps every rule it receives in an ItemSelect, which pairs the rule
         // (its Model) with the selection state the panels bind to.
         _viewSourceContainerRules = new BoundItemCollectionSelect<RuleSource_Base, ItemSelect<RuleSource_Base>>( rule => new ItemSelect<RuleSource_Base>(rule) );
         _viewSourceProfileRules = new BoundItemCollectionSelect<RuleProfile_Base, ItemSelect<RuleProfile_Base>>(rule => new ItemSelect<RuleProfile_Base>(rule));
         _viewCleanerReferenceRules = new BoundItemCollectionSelect<CleanerReference, ItemSelect<CleanerReference>>(rule => new ItemSelect<CleanerReference>(rule));
         _viewOutputContainerRules = new BoundItemCollectionSelect<RuleOutput_Base, ItemSelect<RuleOutput_Base>>(rule => new ItemSelect<RuleOutput_Base>(rule));
         _viewOutputFormatRules = new BoundItemCollectionSelect<RuleFormat_Base, ItemSelect<RuleFormat_Base>>(rule => new ItemSelect<RuleFormat_Base>(rule));
         _viewOutputLoggerRules = new BoundItemCollectionSelect<RuleLogger_Base, ItemSelect<RuleLogger_Base>>(rule => new ItemSelect<RuleLogger_Base>(rule));
         
         // Each collection reports selection changes to its own handler but collection changes to
         // the shared _viewCollectionChanged. DisposeObject removes the same twelve subscriptions.
         _viewSourceContainerRules.SelectionChanged += _viewSourceContainerRules_SelectionChanged;
         _viewSourceContainerRules.CollectionChanged += _viewCollectionChanged;
         _viewSourceProfileRules.SelectionChanged += _viewSourceProfileRules_SelectionChanged;
         _viewSourceProfileRules.CollectionChanged += _viewCollectionChanged;
         _viewCleanerReferenceRules.SelectionChanged += _viewCleanerReferenceRules_SelectionChanged;
         _viewCleanerReferenceRules.CollectionChanged += _viewCollectionChanged;
         _viewOutputContainerRules.SelectionChanged += _viewOutputContainerRules_SelectionChanged;
         _viewOutputContainerRules.CollectionChanged += _viewCollectionChanged;
         _viewOutputFormatRules.SelectionChanged += _viewOutputFormatRules_SelectionChanged;
         _viewOutputFormatRules.CollectionChanged += _viewCollectionChanged;
         _viewOutputLoggerRules.SelectionChanged += _viewOutputLoggerRules_SelectionChanged;
         _viewOutputLoggerRules.CollectionChanged += _viewCollectionChanged;

         // Register
         Zone.Registery.Add( this );

         // No job is attached yet, so this produces the "No Job" title.
         Job_UpdateTitle( );

         InDesignMode( );
      }

      /// <summary>
      /// Removes the twelve subscriptions made in the constructor, then detaches the job and the
      /// editor before base disposal.
      /// </summary>
      protected override void DisposeObject()
      {
         _viewSourceContainerRules.SelectionChanged -= _viewSourceContainerRules_SelectionChanged;
         _viewSourceContainerRules.CollectionChanged -= _viewCollectionChanged;
         _viewSourceProfileRules.SelectionChanged -= _viewSourceProfileRules_SelectionChanged;
         _viewSourceProfileRules.CollectionChanged -= _viewCollectionChanged;
         _viewCleanerReferenceRules.SelectionChanged -= _viewCleanerReferenceRules_SelectionChanged;
         _viewCleanerReferenceRules.CollectionChanged -= _viewCollectionChanged;
         _viewOutputContainerRules.SelectionChanged -= _viewOutputContainerRules_SelectionChanged;
         _viewOutputContainerRules.CollectionChanged -= _viewCollectionChanged;
         _viewOutputFormatRules.SelectionChanged -= _viewOutputFormatRules_SelectionChanged;
         _viewOutputFormatRules.CollectionChanged -= _viewCollectionChanged;
         _viewOutputLoggerRules.SelectionChanged -= _viewOutputLoggerRules_SelectionChanged;
         _viewOutputLoggerRules.CollectionChanged -= _viewCollectionChanged;

         // The order of these two lines matters. Clearing a loaded job makes the JobRules setter
         // create a fresh home panel, and setting CurrentCenterPanel to null afterwards destroys
         // that panel in the registry.
         JobRules = null;
         CurrentCenterPanel = null;


         base.DisposeObject();
      }

      public string Class => "Job";

      /// <summary>
      ///    Title of the job, can change.
      /// </summary>
      public string Title
      {
         get => _strInstanceTitle;
         set => SetAndNotify( ref _strInstanceTitle,
                              value );
      }

      /// <summary>
      ///     Name of the job.
      /// </summary>
      public string Name => _jobRules?.Name;

      /// <summary>
      ///    File name from which the job was loaded.
      /// </summary>
      public string FileName => _jobRules?.FileName;

      public bool ShowClose => true;

      /// <summary>
      ///    Document interface container.
      /// </summary>
      public IDocumentContainer Document => _documentContainer ?? ( _documentContainer = Zone.Locate<IDocumentContainer>( ) );

      /// <summary>
      ///    Shared resources available.
      /// </summary>
      private ICleanerResourceService SharedResources => _sharedResource ?? ( _sharedResource = ZoneApplication.Current.Services.Locate<ICleanerResourceService>( ) );

      /// <summary>
      ///     Object containing the defined cleaning Job.
      /// </summary>
      public JobRules JobRules
      {
         get => _jobRules;
         // Switching jobs runs in a fixed order. The old job's JobChanged handler and all six
         // adaptors are released, the new job is stored, and fresh adaptors bind its lists to the
         // same bound collections. Property changes then go out, every panel is expanded, the
         // title is refreshed and a home panel replaces any editor. Assigning an equal value skips
         // all of this.
         private set
         {
            if (!Equals( _jobRules,
                         value ))
            {
               // Discard
               if (_jobRules != null)
               {
                  // Unhook
                  _jobRules.JobChanged -= _dataJob_JobChanged;

                  // Each adaptor is checked on its own, so any that were never built are skipped.
                  if (_viewSourceContainerSyncAdaptor != null)
                  {
                     _viewSourceContainerSyncAdaptor.Dispose( );
                     _viewSourceContainerSyncAdaptor = null;

                  }

                  if (_viewSourceProfileSyncAdaptor != null)
                  {
                     _viewSourceProfileSyncAdaptor.Dispose( );
                     _viewSourceProfileSyncAdaptor = null;

                  }

                  if (_viewCleanerReferenceSyncAdaptor != null)
                  {
                     _viewCleanerReferenceSyncAdaptor.Dispose( );
                     _viewCleanerReferenceSyncAdaptor = null;

                  }

                  if (_viewOutputContainerSyncAdaptor != null)
                  {
                     _viewOutputContainerSyncAdaptor.Dispose( );
                     _viewOutputContainerSyncAdaptor = null;

                  }

                  if (_viewOutputFormatSyncAdaptor != null)
                  {
                     _viewOutputFormatSyncAdaptor.Dispose( );
                     _viewOutputFormatSyncAdaptor = null;

                  }

                  if (_viewOutputLoggerSyncAdaptor != null)
                  {
                     _viewOutputLoggerSyncAdaptor.Dispose( );
                     _viewOutputLoggerSyncAdaptor = null;
                  }

               }

               _jobRules = value;

               // Create
               if (_jobRules != null)
               {
                  // Each adaptor feeds one of the job's lists into its bound collection. Adds and
                  // removals on the job, including those made by undo and redo, therefore reach
                  // the view and raise _viewCollectionChanged.
                  _viewSourceContainerSyncAdaptor = new ObservableToBoundAdaptor<RuleSource_Base, ItemSelect<RuleSource_Base>>(
                                                                                                                               _jobRules.SourceContainers,
                                                                                                                               _viewSourceContainerRules,
                                                                                                                               true );

                  _viewSourceProfileSyncAdaptor = new ObservableToBoundAdaptor<RuleProfile_Base, ItemSelect<RuleProfile_Base>>(
                                                                                                                               _jobRules.SourceProfiles,
                                                                                                                               _viewSourceProfileRules,
                                                                                                                               true );

                  _viewCleanerReferenceSyncAdaptor = new ObservableToBoundAdaptor<CleanerReference, ItemSelect<CleanerReference>>(
                                                                                                                               _jobRules.CleanerReferences,
                                                                                                                               _viewCleanerReferenceRules,
                                                                                                                               true );

                  _viewOutputContainerSyncAdaptor = new ObservableToBoundAdaptor<RuleOutput_Base, ItemSelect<RuleOutput_Base>>(
                                                                                                                               _jobRules.OutputContainers,
                                                                                                                               _viewOutputContainerRules,
                                                                                                                               true );
               
                  _viewOutputFormatSyncAdaptor = new ObservableToBoundAdaptor<RuleFormat_Base, ItemSelect<RuleFormat_Base>>(
                                                                                                                               _jobRules.OutputFormats,
                                                                                                                               _viewOutputFormatRules,
                                                                                                                               true );
                  
                  _viewOutputLoggerSyncAdaptor = new ObservableToBoundAdaptor<RuleLogger_Base, ItemSelect<RuleLogger_Base>>(
                                                                                                                               _jobRules.OutputLoggers,
                                                                                                                               _viewOutputLoggerRules,
                                                                                                                               true );

                  // Edits to the new job are forwarded to the document host through
                  // _dataJob_JobChanged.
                  _jobRules.JobChanged += _dataJob_JobChanged;

               }

               // The collection instances never change, but the notices let bindings re-read them
               // after the job swap.
               RaisePropertyChanged( nameof(ViewSourceContainerRules) );
               RaisePropertyChanged( nameof(ViewSourceProfileRules) );
               RaisePropertyChanged( nameof(CleanerReferences) );
               RaisePropertyChanged( nameof(ViewOutputContainerRules) );
               RaisePropertyChanged( nameof(ViewOutputFormatRules) );
               RaisePropertyChanged( nameof(ViewOutputLoggerRules) );

               RaisePropertyChanged( nameof(JobRules) );
               RaisePropertyChanged( nameof(HaveJob) );

               // force is true, so all six panels open even when a list is empty.
               ExpandPopulated( true );
               Job_UpdateTitle( );

               // The CurrentCenterPanel setter destroys any previous editor. This also runs when
               // the job is cleared, leaving a home panel in place.
               CurrentCenterPanel = new JobEditorModel_Home( Zone );
            }
         }
      }

      /// <summary>
      /// Gate used by every command's can-execute check.
      /// </summary>
      public bool HaveJob => _jobRules != null;

      /// <summary>
      ///     Has the defined job changed from the currently related file.
      /// </summary>
      public bool HasJobChanged => _jobRules?.HasChanged( ) ?? false;

      /// <summary>
      ///     Has at least one cleaner file referenced in the job.
      /// </summary>
      public bool HaveCleaner => _jobRules?.CleanerReferences.HaveExternalValid( ) ?? false;

      /// <summary>
      ///     Has at least one embedded cleaner referenced in the job.
      /// </summary>
      public bool CleanerEmbedded => _jobRules?.CleanerReferences.HaveEmbedded( ) ?? false;

      /// <summary>
      ///     Has at least one shared cleaner file referenced in the job.
      /// </summary>
      public bool CleanerShared => _jobRules?.CleanerReferences.HaveExternal( ) ?? false;

      /// <summary>
      ///    Source Container bound item collection
      /// </summary>
      public BoundItemCollectionSelect<RuleSource_Base, ItemSelect<RuleSource_Base>> ViewSourceContainerRules
      {
         get { return _viewSourceContainerRules; }
      }

      /// <summary>
      ///    Source Profile bound item collection
      /// </summary>
      public BoundItemCollectionSelect<RuleProfile_Base, ItemSelect<RuleProfile_Base>> ViewSourceProfileRules
      {
         get { return _viewSourceProfileRules; }
      }

      /// <summary>
      ///     Cleaner Reference bound item collection
      /// </summary>
      public BoundItemCollectionSelect<CleanerReference, ItemSelect<CleanerReference>> CleanerReferences
      {
         get { return _viewCleanerReferenceRules; }
      }

      /// <summary>
      ///     Output Container bound item collection
      /// </summary>
      public BoundItemCollectionSelect<RuleOutput_Base, ItemSelect<RuleOutput_Base>> ViewOutputContainerRules
      {
         get { return _viewOutputContainerRules; }
      }

      /// <summary>
      ///    Source Format bound item collection
      /// </summary>
      public BoundItemCollectionSelect<RuleFormat_Base, ItemSelect<RuleFormat_Base>> ViewOutputFormatRules
      {
         get { return _viewOutputFormatRules; }
      }

      /// <summary>
      ///    Output Logger bound item collection
      /// </summary>
      public BoundItemCollectionSelect<RuleLogger_Base, ItemSelect<RuleLogger_Base>> ViewOutputLoggerRules
      {
         get { return _viewOutputLoggerRules; }
      }

      #region Edit Panel (CurrentCenterPanel)

      /// <summary>
      ///     Edit panel currently used
      /// </summary>
      public IEditorPanel CurrentCenterPanel
      {
         get => _currentCenterPanel;
         // Keeps registry ownership in step with the displayed editor: the outgoing panel is
         // destroyed and the incoming one added. EditRuleSelected is re-announced because panel
         // swaps follow selection changes. Assigning null only destroys the old panel.
         private set
         {
            if (!Equals( _currentCenterPanel,
                         value ))
            {
               if (_currentCenterPanel != null)
                  Zone.Registery.Destroy( _currentCenterPanel );

               _currentCenterPanel = value;

               if (_currentCenterPanel != null)
                  Zone.Registery.Add( _currentCenterPanel );

               RaisePropertyChanged( nameof(EditRuleSelected) );
               RaisePropertyChanged( nameof(CurrentCenterPanel) );
            }
         }
      }

      /// <summary>
      ///     Rule currently selected
      /// </summary>
      public IJobRule EditRuleSelected
      {
         // Null while no collection has had a selection change yet.
         get { return _viewCurrent?.FirstSelectedItem<IJobRule>( ); }
      }

      /// <summary>
      ///     Have rules selected
      /// </summary>
      private bool HaveRulesSelected
      {
         // True when the current view holds at least one item; false before any view is current.
         get { return( _viewCurrent?.Count ?? 0 ) > 0; }
      }

      /// <summary>
      ///     Are selected rules readonly
      /// </summary>
      private bool AreRulesReadOnly
      {
         get
         {
            // When the source-container or output-container list is current and holds fewer than
            // two items, cut, paste, duplicate and delete are disabled. Example: one output
            // container gives Count 1 < 2, so the list is read-only; adding a second container
            // lifts that. && binds before ||, so each list is tested on its own.
            return _viewCurrent == _viewSourceContainerRules && _viewSourceContainerRules.Count < 2 ||
                   _viewCurrent == _viewOutputContainerRules && _viewOutputContainerRules.Count < 2;
         }
      }

      /// <summary>
      ///     Rules currently selected
      /// </summary>
      private IEnumerable<IJobRule> EditRulesSelected
      {
         // Null when no view is current; GetOperationTarget then falls back to the command
         // parameter alone.
         get { return _viewCurrent?.GetSelectedItems<IJobRule>( ); }
      }

      #endregion

      #region Panels Show

      /// <summary>
      ///     Show/Hide source panel
      /// </summary>
      public bool ShowSourceContainers
      {
         get => _showSourceContainers;
         set => SetAndNotify( ref _showSourceContainers,
                              value );
      }

      /// <summary>
      ///     Show/Hide source profile panel
      /// </summary>
      public bool ShowSourceProfiles
      {
         get => _showSourceProfiles;
         set => SetAndNotify( ref _showSourceProfiles,
                              value );
      }

      /// <summary>
      ///     Show/Hide cleaner panel
      /// </summary>
      public bool ShowDataCleaners
      {
         get => _showDataCleaners;
         set => SetAndNotify( ref _showDataCleaners,
                              value );
      }

      /// <summary>
      ///     Show/Hide output panel
      /// </summary>
      public bool ShowOutputContainers
      {
         get => _showOutputContainers;
         set => SetAndNotify( ref _showOutputContainers,
                              value );
      }

      /// <summary>
      ///     Show/Hide format panel
      /// </summary>
      public bool ShowOutputFormats
      {
         get => _showOutputFormats;
         set => SetAndNotify( ref _showOutputFormats,
                              value );
      }

      /// <summary>
      ///     Show/Hide logger panel
      /// </summary>
      public bool ShowOutputLoggers
      {
         get => _showOutputLoggers;
         set => SetAndNotify( ref _showOutputLoggers,
                              value );
      }

      #endregion

      #region Class Current & Class Highlight Properties

      /// <summary>
      ///     Job class that is currently being selected in the user interface.
      /// </summary>
      public JobClass ClassCurrent
      {
         get => _classCurrent;
         set
         {
            // The old value is captured before SetAndNotify overwrites it, so both the panel
            // losing the state and the panel gaining it recompute. Example: a change from
            // SourceContainers to OutputFormats raises HighlightSourceContainers and
            // HighlightOutputFormats.
            JobClass oldClassCurrent = _classCurrent;

            if (SetAndNotify( ref _classCurrent,
                              value ))
            {
               HighLight_FireChanged( oldClassCurrent );
               HighLight_FireChanged( _classCurrent );
            }
         }
      }

      /// <summary>
      ///     Job class that is currently supposed to be highlighted in the user interface.
      /// </summary>
      public JobClass ClassHighlight
      {
         get => _classHighlight;
         set
         {
            // Same pattern as ClassCurrent, but it feeds the Highlight flag instead of Selected.
            JobClass oldClassHighlight = _classHighlight;

            if (SetAndNotify( ref _classHighlight,
                              value ))
            {
               HighLight_FireChanged( oldClassHighlight );
               HighLight_FireChanged( _classHighlight );
            }
         }
      }

      /// <summary>
      ///     Should the source editor panel be highlighted.
      /// </summary>
      public PanelHighLight HighlightSourceContainers
      {
         // Recomputed on every read. HighLight_FireChanged raises its change notice when
         // ClassCurrent or ClassHighlight enters or leaves this category.
         get { return HighLight_Calculate( JobClass.SourceContainers ); }
      }

      /// <summary>
      ///     Should the source profiles editor panel be highlighted.
      /// </summary>
      public PanelHighLight HighlightSourceProfiles
      {
         get { return HighLight_Calculate( JobClass.SourceProfiles ); }
      }

      /// <summary>
      ///     Should the cleaner references editor panel be highlighted.
      /// </summary>
      public PanelHighLight HighlightCleanerReference
      {
         get { return HighLight_Calculate( JobClass.CleanerReferences ); }
      }

      /// <summary>
      ///     Should the output editor panel be highlighted.
      /// </summary>
      public PanelHighLight HighlightOutputContainers
      {
         get { return HighLight_Calculate( JobClass.OutputContainers ); }
      }

      /// <summary>
      ///     Should the logger editor panel be highlighted.
      /// </summary>
      public PanelHighLight HighlightOutputLoggers
      {
         get { return HighLight_Calculate( JobClass.OutputLoggers ); }
      }

      /// <summary>
      ///     Should the format editor panel be highlighted.
      /// </summary>
      public PanelHighLight HighlightOutputFormats
      {
         get { return HighLight_Calculate( JobClass.OutputFormats ); }
      }

      #endregion

      #region Command_AddRule

      /// <summary>
      ///     Add Source Container command
      /// </summary>
      public ICommand CommandAddSourceContainer => _cmdAddSourceContainer ??
                                                   (_cmdAddSourceContainer = new RelayCommand( ActionAddSourceContainer,
                                                                                               CanAddSourceContainer ));

      /// <summary>
      ///     Add Source Profile command
      /// </summary>
      public ICommand CommandAddSourceProfile => _cmdAddSourceProfile ??
                                                 (_cmdAddSourceProfile = new RelayCommand( ActionAddSourceProfile,
                                                                                           CanAddSourceProfile ));

      /// <summary>
      ///     Add Cleaner command
      /// </summary>
      public ICommand CommandAddCleanerReference => _cmdAddCleanerReference ??
                                                    (_cmdAddCleanerReference = new RelayCommand( ActionAddCleanerReference,
                                                                                                 CanAddCleanerReference ));

      /// <summary>
      ///     Add Output Container command
      /// </summary>
      public ICommand CommandAddOutputContainer => _cmdAddOutputContainer ??
                                                   (_cmdAddOutputContainer = new RelayCommand( ActionAddOutputContainer,
                                                                                               CanAddOutputContainer ));

      /// <summary>
      ///     Add Output Format command
      /// </summary>
      public ICommand CommandAddOutputFormat => _cmdAddOutputFormat ??
                                                (_cmdAddOutputFormat = new RelayCommand( ActionAddOutputFormat,
                                                                                         CanAddOutputFormat ));

      /// <summary>
      ///     Add Output Logger command
      /// </summary>
      public ICommand CommandAddOutputLogger => _cmdAddOutputLogger ??
                                                (_cmdAddOutputLogger = new RelayCommand( ActionAddOutputLogger,
                                                                                         CanAddOutputLogger ));

      #endregion

      #region Command_Edit

      /// <summary>
      ///     Cut command
      /// </summary>
      public ICommand CommandCut => _cmdCut ??
                                    (_cmdCut = new RelayCommand( ActionCut,
                                                                 CanCut ));

      /// <summary>
      ///     Copy command
      /// </summary>
      public ICommand CommandCopy => _cmdCopy ??
                                     (_cmdCopy = new RelayCommand( ActionCopy,
                                                                  CanCopy ));

      /// <summary>
      ///     Paste command
      /// </summary>
      public ICommand CommandPaste => _cmdPaste ??
                                      (_cmdPaste = new RelayCommand( ActionPaste,
                                                                    CanPaste ));

      /// <summary>
      ///     Duplicate command
      /// </summary>
      public ICommand CommandDuplicate => _relayCmdDuplicate ??
                                          (_relayCmdDuplicate = new RelayCommand( ActionDuplicate,
                                                                                  ActionCanDuplicate ));

      /// <summary>
      ///     Delete command
      /// </summary>
      public ICommand CommandDelete => _relayCmdDelete ??
                                       (_relayCmdDelete = new RelayCommand( ActionDelete,
                                                                            ActionCanDelete ));

      /// <summary>
      ///     MoveUp command
      /// </summary>
      public ICommand CommandMoveUp => _relayCmdMoveUp ??
                                       (_relayCmdMoveUp = new RelayCommand( ActionMoveUp,
                                                                            ActionCanMoveUp ));

      /// <summary>
      ///     MoveDown command
      /// </summary>
      public ICommand CommandMoveDown => _relayCmdMoveDown ??
                                         (_relayCmdMoveDown = new RelayCommand( ActionMoveDown,
                                                                                ActionCanMoveDown ));

      /// <summary>
      ///     Undo command
      /// </summary>
      public ICommand CommandUndo => _relayCmdUndo ??
                                     (_relayCmdUndo = new RelayCommand( ActionUndo,
                                                                        ActionCanUndo ));

      /// <summary>
      ///     Redo command
      /// </summary>
      public ICommand CommandRedo => _relayCmdRedo ??
                                     (_relayCmdRedo = new RelayCommand( ActionRedo,
                                                                        ActionCanRedo ));

      #endregion

      #region Event Handlers

      #region Event Handlers - Data Management

      /// <summary>
      ///     Job contents have changed, mainly used to inform document interface to update.
      /// </summary>
      private void _dataJob_JobChanged( JobRules sender,
                                        JobChangeEventArgs e )
      {
         // Passes this page to the host on every JobChanged event from the current job. The
         // JobRules setter attaches and detaches this handler.
         Document?.JobChanged( this );
      }

      /// <summary>
      ///     Collection items have changed, can be items added, removed, or moved
      /// </summary>
      private void _viewCollectionChanged( object sender,
                                           NotifyCollectionChangedEventArgs e )
      {
         // Shared by all six collections. Only Add and Remove are handled; any other action does
         // nothing.
         switch (e.Action)
         {
            // A user-driven add selects the first new item, so a newly added, pasted or duplicated
            // rule becomes selected; the add actions clear all selection beforehand. During undo
            // or redo, selection is left to Redo_PreProcess and Redo_PostProcess.
            case NotifyCollectionChangedAction.Add:
               // If added new and are not Undo/Redo operation
               if (!_jobRules.UndoBroker.UndoRedo)
               {
                  ISelectableItem addedItem = GetFirstNewItem<ISelectableItem>( e );

                  // Select added item
                  if (addedItem != null)
                     addedItem.IsSelected = true;
               }

               break;

            case NotifyCollectionChangedAction.Remove:
               // When the removed item was selected, the centre panel is cleared rather than left
               // editing a rule no longer in the list. Removing an unselected item keeps the
               // panel.
               ISelectableItem removedItem = GetFirstOldItem<ISelectableItem>( e );

               // If deleted item was selected
               if (removedItem != null && removedItem.IsSelected)
                  CurrentCenterPanel = null;

               break;
         }
      }

      #endregion

      #region Event Handlers - Selections

      /// <summary>
      ///     Source Container editor panel gainned selection focus.
      /// </summary>
      private void _viewSourceContainerRules_SelectionChanged( BoundItemCollection<RuleSource_Base, ItemSelect<RuleSource_Base>> sender,
                                                               BoundSelectChangeEventArgs<RuleSource_Base> args )
      {
         // Clearing the other collections below can raise their SelectionChanged events. The flag
         // makes those nested calls return, so only this handler decides the panel and
         // ClassCurrent.
         if (_selectionUpdating)
            return;

         try
         {
            _selectionUpdating = true;

            _viewSourceProfileRules.SelectAllItems( false );
            _viewCleanerReferenceRules.SelectAllItems( false );
            _viewOutputContainerRules.SelectAllItems( false );
            _viewOutputLoggerRules.SelectAllItems( false );
            _viewOutputFormatRules.SelectAllItems( false );

            _viewCurrent = sender as IBoundItemCollectionSelect;

            // Show editing panel
            SetEditingPanel<RuleSource_Base>( sender as IBoundItemCollectionSelect );

            ClassCurrent = JobClass.SourceContainers;
         }
         finally
         {
            // The finally block resets the guard even if building the editor throws, so later
            // selection changes are not ignored for good.
            _selectionUpdating = false;
         }
      }

      /// <summary>
      ///     Source Profile editor panel gainned selection focus.
      /// </summary>
      private void _viewSourceProfileRules_SelectionChanged( BoundItemCollection<RuleProfile_Base, ItemSelect<RuleProfile_Base>> sender,
                                                             BoundSelectChangeEventArgs<RuleProfile_Base> args )
      {
         // Same guard, clearing and panel choice as the source-container handler, with the profile
         // list kept and ClassCurrent set to SourceProfiles.
         if (_selectionUpdating)
            return;

         try
         {
            _selectionUpdating = true;

            _viewSourceContainerRules.SelectAllItems( false );
            _viewCleanerReferenceRules.SelectAllItems( false );
            _viewOutputContainerRules.SelectAllItems( false );
            _viewOutputLoggerRules.SelectAllItems( false );
            _viewOutputFormatRules.SelectAllItems( false );

            _viewCurrent = sender as IBoundItemCollectionSelect;

            // Show editing panel
            SetEditingPanel<RuleProfile_Base>( sender as IBoundItemCollectionSelect );

            ClassCurrent = JobClass.SourceProfiles;
         }
         finally
         {
            _selectionUpdating = false;
         }
      }

      /// <summary>
      ///     Cleaner Reference editor panel gainned selection focus.
      /// </summary>
      private void _viewCleanerReferenceRules_SelectionChanged( BoundItemCollection<CleanerReference, ItemSelect<CleanerReference>> sender,
                                                                BoundSelectChangeEventArgs<CleanerReference> args )
      {
         // Same flow as the other handlers, with the cleaner list kept and ClassCurrent set to
         // CleanerReferences.
         if (_selectionUpdating)
            return;

         try
         {
            _selectionUpdating = true;

            _viewSourceContainerRules.SelectAllItems( false );
            _viewSourceProfileRules.SelectAllItems( false );
            _viewOutputContainerRules.SelectAllItems( false );
            _viewOutputLoggerRules.SelectAllItems( false );
            _viewOutputFormatRules.SelectAllItems( false );

            // Only this handler re-applies the changed item. When the item that raised the event
            // is now selected, its model is passed to SetSelectedItem on the cleaner list; a
            // deselection skips the call.
            if (args.Item != null && args.Item.IsSelected)
               _viewCleanerReferenceRules.SetSelectedItem( args.Item.Model );

            _viewCurrent = sender as IBoundItemCollectionSelect;

            // Show editing panel
            SetEditingPanel<CleanerReference>( sender as IBoundItemCollectionSelect );

            ClassCurrent = JobClass.CleanerReferences;
         }
         finally
         {
            _selectionUpdating = false;
         }
      }

      /// <summary>
      ///     Output editor panel gainned selection focus.
      /// </summary>
      private void _viewOutputContainerRules_SelectionChanged( BoundItemCollection<RuleOutput_Base, ItemSelect<RuleOutput_Base>> sender,
                                                               BoundSelectChangeEventArgs<RuleOutput_Base> args )
      {
         // Same flow as the other handlers, with the output-container list kept and ClassCurrent
         // set to OutputContainers.
         if (_selectionUpdating)
            return;

         try
         {
            _selectionUpdating = true;

            _viewSourceContainerRules.SelectAllItems( false );
            _viewSourceProfileRules.SelectAllItems( false );
            _viewCleanerReferenceRules.SelectAllItems( false );
            _viewOutputLoggerRules.SelectAllItems( false );
            _viewOutputFormatRules.SelectAllItems( false );

            _viewCurrent = sender as IBoundItemCollectionSelect;

            // Show editing panel
            SetEditingPanel<RuleOutput_Base>( sender as IBoundItemCollectionSelect );

            ClassCurrent = JobClass.OutputContainers;
         }
         finally
         {
            _selectionUpdating = false;
         }
      }

      /// <summary>
      ///     Format editor panel gainned selection focus.
      /// </summary>
      private void _viewOutputFormatRules_SelectionChanged( BoundItemCollection<RuleFormat_Base, ItemSelect<RuleFormat_Base>> sender,
                                                            BoundSelectChangeEventArgs<RuleFormat_Base> args )
      {
         // Same flow as the other handlers, with the format list kept and ClassCurrent set to
         // OutputFormats.
         if (_selectionUpdating)
            return;

         try
         {
            _selectionUpdating = true;

            _viewSourceContainerRules.SelectAllItems( false );
            _viewSourceProfileRules.SelectAllItems( false );
            _viewCleanerReferenceRules.SelectAllItems( false );
            _viewOutputContainerRules.SelectAllItems( false );
            _viewOutputLoggerRules.SelectAllItems( false );

            _viewCurrent = sender as IBoundItemCollectionSelect;

            // Show editing panel
            SetEditingPanel<RuleFormat_Base>( sender as IBoundItemCollectionSelect );

            ClassCurrent = JobClass.OutputFormats;
         }
         finally
         {
            _selectionUpdating = false;
         }
      }

      /// <summary>
      /// Logger editor panel gained selection focus. It mirrors the other handlers, keeping the
      /// logger list and setting ClassCurrent to OutputLoggers.
      /// </summary>
      private void _viewOutputLoggerRules_SelectionChanged( BoundItemCollection<RuleLogger_Base, ItemSelect<RuleLogger_Base>> sender,
                                                            BoundSelectChangeEventArgs<RuleLogger_Base> args )
      {
         if (_selectionUpdating)
            return;

         try
         {
            _selectionUpdating = true;

            _viewSourceContainerRules.SelectAllItems( false );
            _viewSourceProfileRules.SelectAllItems( false );
            _viewCleanerReferenceRules.SelectAllItems( false );
            _viewOutputContainerRules.SelectAllItems( false );
            _viewOutputFormatRules.SelectAllItems( false );

            _viewCurrent = sender as IBoundItemCollectionSelect;

            // Show editing panel
            SetEditingPanel<RuleLogger_Base>( sender as IBoundItemCollectionSelect );

            ClassCurrent = JobClass.OutputLoggers;
         }
         finally
         {
            _selectionUpdating = false;
         }
      }

      /// <summary>
      ///     Sets the current editor panel based on the current selection state.
      /// </summary>
      private void SetEditingPanel<TRule>( IBoundItemCollectionSelect sourceList )
         where TRule : class
      {
         // The selected count picks the editor: 0 shows the home panel, 1 maps the single rule to
         // its editor, and 2 or more pass all selected rules as an array. Example: three output
         // formats selected take the default branch with an array of three. A null list counts as
         // 0, which ShowGuide relies on.
         switch (sourceList?.SelectedCount ?? 0)
         {
            case 0:
               CurrentCenterPanel = new JobEditorModel_Home( Zone );

               break;

            case 1:
               // JobViewMapper builds the editor view model for the TRule type. The result
               // replaces the previous panel through CurrentCenterPanel, which destroys the old
               // one.
               CurrentCenterPanel = JobViewMapper.CreateEditorViewModel<TRule, IEditorPanel>( Zone, sourceList?.FirstSelectedItem<TRule>( ) );

               break;

            default:
               CurrentCenterPanel = JobViewMapper.CreateEditorViewModel<TRule, IEditorPanel>( Zone, sourceList?.GetSelectedItems<TRule>( ).ToArray( ) );

               break;
         }
      }

      #endregion

      #endregion

      #region Job Operations

      /// <summary>
      ///     Create new job
      /// </summary>
      public static EditorJobModel Job_New( ZoneArea zoneArea,
                                            JobRules jobRules )
      {
         // The job is prepared by JobCreation and undo is switched on before the model wraps it.
         JobCreation.InitialiseNew( jobRules );
            
         jobRules.UndoEnabled = true;
            
         // The object initializer runs after the constructor. The JobRules setter therefore builds
         // the adaptors, expands panels and shows the home panel on a fully constructed,
         // registered model.
         EditorJobModel documentJob = new EditorJobModel( zoneArea )
                                      {
                                         JobRules = jobRules
                                      };

         documentJob.Job_UpdateTitle( );
            
         return documentJob;
      }

      /// <summary>
      ///    Open a job from file
      /// </summary>
      public static EditorJobModel Job_Open( ZoneArea zoneArea,
                                             string strFileName )
      {
         // If FromFile throws, no model is constructed or registered in the zone.
         JobRules jobRules = JobRules.FromFile( strFileName );

         EditorJobModel documentJob = new EditorJobModel( zoneArea )
                                      {
                                         JobRules = jobRules
                                      };

         documentJob.Job_UpdateTitle( );
            
         return documentJob;
      }

      /// <summary>
      ///     Update job panel title
      /// </summary>
      public void UpdateTitle( )
      {
         // Public wrapper over Job_UpdateTitle.
         Job_UpdateTitle( );
      }

      /// <summary>
      /// Returns the editor to its start state: all six collections are deselected, the home panel
      /// is shown and no category is marked current. The type argument does not matter because a
      /// null list takes the zero-count branch. The guard flag is not set here, so any
      /// SelectionChanged raised by the clearing runs its handler normally.
      /// </summary>
      public void ShowGuide( )
      {
         _viewSourceContainerRules.SelectAllItems( false );
         _viewSourceProfileRules.SelectAllItems( false );
         _viewCleanerReferenceRules.SelectAllItems( false );
         _viewOutputContainerRules.SelectAllItems( false );
         _viewOutputFormatRules.SelectAllItems( false );
         _viewOutputLoggerRules.SelectAllItems( false );

         SetEditingPanel<RuleFormat_Base>( null );

         ClassCurrent = JobClass.Undefined;
      }

      #endregion

      #region Interface - IStreamPage

      /// <summary>
      /// With no job there is nothing unsaved.
      /// </summary>
      public bool Document_HasChanged( )
      {
         if (_jobRules == null)
            return false;

         return _jobRules.HasChanged( );
      }

      public bool Document_Save( )
      {
         // With no job there is nothing to write, so the save counts as done.
         if (_jobRules == null)
            return true;

         // When the job can save in place, embedded cleaner caches are written into the job first,
         // then the job itself, and then the host is told. Otherwise the call becomes a Save As
         // and returns whether that completed.
         if (_jobRules.CanAutoSave( ))
         {
            SaveRelated( );
               
            _jobRules.Save( );

            Document?.JobChanged( this );

            return true;
         }

         return Document_SaveAs( );
      }

      public bool Document_CanSave( )
      {
         // False when no job is open.
         return _jobRules?.CanAutoSave( ) ?? false;
      }

      public bool Document_SaveAs( )
      {
         if (_jobRules == null)
            return true;

         // The dialog starts in the last opened location from user settings, checked by
         // FilePathCheck, with the user's Personal folder as the fallback.
         MsgShowSaveFile saveFileDialog =
            new MsgShowSaveFile
            {
               Title = "New Cleaning Job File",
               Filter =
                  "Cleaning Job (*.datajob)|*.datajob|" +
                   "All Files (*.*)|*.*",
               InitialDirectory = FilePathCheck.ValidDirectory( AppFacilities.UserSettings.GetValue<string>( "Application/LastFileOpened",
                                                                                                                         string.Empty ),
                                                                            Environment.GetFolderPath( Environment.SpecialFolder.Personal ) )
            };

         // Proceeds only if a handler took the message and the user confirmed. Otherwise nothing
         // is written and false is returned.
         if (ZoneApplication.Current.Mediator.SendOne( this,
                                                              saveFileDialog ) &&
             saveFileDialog.Proceed)
         {
            // Embedded cleaner caches are written into their references before the job file, so
            // the saved job holds their current contents.
            SaveRelated( );

            _jobRules.SaveAs( saveFileDialog.FileName );

            // The title now shows the new file name.
            Job_UpdateTitle( );

            return true;
         }

         return false;
      }

      public bool Document_CanSaveAs( )
      {
         return _jobRules != null;
      }

      /// <summary>
      /// Close job document
      /// </summary>
      public void Document_Close( )
      {
         // Runs the JobRules setter's teardown: it unhooks the job, disposes the adaptors, raises
         // the notices and puts up the home panel.
         JobRules = null;
      }

      #endregion

      #region Helpers

      /// <summary>
      ///     Updates the panel title.
      /// </summary>
      private void Job_UpdateTitle( )
      {
         // Example: a FileName of "daily.datajob" with unsaved edits gives the name "daily" and
         // changed true; a job with an empty file name gives "New Job"; no job gives "No Job" and
         // unchanged. TitleHelper.MakeFileTitle combines the three parts.
         string strName = "No Job";
         bool   bChanged = false;

         if (_jobRules != null)
         {
            strName = string.IsNullOrEmpty( _jobRules.FileName )
                       ? "New Job"
                       : Path.GetFileNameWithoutExtension( _jobRules.FileName );

            bChanged = _jobRules.HasChanged( );
         }

         Title = TitleHelper.MakeFileTitle( "Job",
                                            strName,
                                            bChanged );
      }

      /// <summary>
      ///     Process the undo broker before next redo
      /// </summary>
      private void Redo_PreProcess( IActionUndo undoAction )
      {
         // The element that an undo action touches, if any, is selected so the affected rule is
         // visible. This runs before both undo and redo.
         IJobRuleElement element = undoAction.GetElement( );

         if (element != null)
            SelectRule( element );
      }

      /// <summary>
      ///     Process the undo broker after next redo
      /// </summary>
      private void Redo_PostProcess( IActionUndo undoAction )
      {
         // Called after a redo with the marker the stack reports at that point, so the selection
         // follows the redone change.
         IJobRuleElement element = undoAction.GetElement( );

         if (element != null)
            SelectRule( element );
      }

      /// <summary>
      ///     Check if passed object is of valid operation target
      /// </summary>
      private bool IsOperationTarget( object objTarget )
      {
         // Only a rule object counts as an explicit target; anything else, including null, leaves
         // the choice to the current selection.
         if (objTarget is IJobRule)
            return true;

         return false;
      }

      /// <summary>
      ///     Get rules from passed operation target.
      /// </summary>
      private IJobRule[] GetOperationTarget( object objTarget )
      {
         // Example: with selection {A, B}, parameter C gives [C], parameter A gives [A, B], and a
         // non-rule parameter gives [A, B]. With no current view and no rule parameter, the result
         // is null.
         IJobRule ruleParam = objTarget as IJobRule;
         IJobRule[] ruleList = EditRulesSelected?.ToArray( );

         if (ruleParam != null)
         {
            if (ruleList == null ||
                !ruleList.Contains( ruleParam ))
            {
               return new IJobRule[] { ruleParam };
            }
         }

         return ruleList;
      }

      /// <summary>
      ///     Get the first new item in the passed collection changed event args
      /// </summary>
      private static T GetFirstNewItem<T>( NotifyCollectionChangedEventArgs e )
         where T : class
      {
         // Null when the first item is not a T. It reads NewItems, so it suits Add events.
         if (e.NewItems.Count > 0)
            return e.NewItems[0] as T;

         return null;
      }

      /// <summary>
      ///     Get the first old item in the passed collection changed event args
      /// </summary>
      private static T GetFirstOldItem<T>( NotifyCollectionChangedEventArgs e )
         where T : class
      {
         // Null when the first item is not a T. It reads OldItems, so it suits Remove events.
         if (e.OldItems.Count > 0)
            return e.OldItems[0] as T;

         return null;
      }

      /// <summary>
      ///     Save related job document, i.e. cleaner caches
      /// </summary>
      private void SaveRelated( )
      {
         // The service is located on every call rather than through SharedResources. Only embedded
         // cleaner references are written; external ones are not touched.
         ICleanerResourceService cacheService = ZoneApplication.Current.Services.Locate<ICleanerResourceService>( );

         foreach (CleanerReferenceEmbedded cleaner in _jobRules.CleanerReferences.OfType<CleanerReferenceEmbedded>( ))
            cacheService?.OpenCleanerCache.SaveToReference( cleaner );
      }

      /// <summary>
      ///     Get collection for passed rule
      /// </summary>
      private IBoundItemCollectionSelect GetJobClassView( IJobRule rule )
      {
         // Maps a rule's category to its bound collection; a null rule or an unlisted category
         // gives null. Paste uses this to find the selected position.
         switch (rule?.JobClass)
         {
            case JobClass.SourceContainers:
               return _viewSourceContainerRules;

            case JobClass.SourceProfiles:
               return _viewSourceProfileRules;

            case JobClass.CleanerReferences:
               return _viewCleanerReferenceRules;

            case JobClass.OutputContainers:
               return _viewOutputContainerRules;

            case JobClass.OutputLoggers:
               return _viewOutputLoggerRules;

            case JobClass.OutputFormats:
               return _viewOutputFormatRules;
         }

         return null;
      }

      /// <summary>
      ///     Clear Selection state from all collection
      /// </summary>
      private void ClearSelection( )
      {
         // Deselects every rule in all six collections. The add actions, paste and duplicate call
         // it so earlier selections do not remain beside the new items.
         _viewSourceContainerRules.SelectAllItems( false );
         _viewSourceProfileRules.SelectAllItems( false );
         _viewCleanerReferenceRules.SelectAllItems( false );
         _viewOutputContainerRules.SelectAllItems( false );
         _viewOutputLoggerRules.SelectAllItems( false );
         _viewOutputFormatRules.SelectAllItems( false );
      }

      /// <summary>
      ///     Select passed job rule
      /// </summary>
      private void SelectRule( IJobRuleElement ruleElement )
      {
         if (ruleElement == null)
            return;

         // Each collection is given the element cast to its own rule type, so the owning list
         // receives the element and the other five receive null.
         _viewSourceContainerRules.SetSelectedItem( ruleElement as RuleSource_Base );
         _viewSourceProfileRules.SetSelectedItem( ruleElement as RuleProfile_Base );
         _viewCleanerReferenceRules.SetSelectedItem( ruleElement as CleanerReference );
         _viewOutputContainerRules.SetSelectedItem( ruleElement as RuleOutput_Base );
         _viewOutputLoggerRules.SetSelectedItem( ruleElement as RuleLogger_Base );
         _viewOutputFormatRules.SetSelectedItem( ruleElement as RuleFormat_Base );
      }

      /// <summary>
      ///     Expand panel with at least one item in it
      /// </summary>
      private void ExpandPopulated( bool force )
      {
         // Example with force false: two source containers and no profiles give
         // ShowSourceContainers true and ShowSourceProfiles false. With force true, as in the
         // JobRules setter, all six panels open.
         ShowSourceContainers = force || _viewSourceContainerRules.Count > 0;
         ShowSourceProfiles = force || _viewSourceProfileRules.Count > 0;
         ShowDataCleaners = force || _viewCleanerReferenceRules.Count > 0;
         ShowOutputContainers = force || _viewOutputContainerRules.Count > 0;
         ShowOutputFormats = force || _viewOutputFormatRules.Count > 0;
         ShowOutputLoggers = force || _viewOutputLoggerRules.Count > 0;
      }

      #region Highlight

      /// <summary>
      ///     Job class has changed, we need to fire a UI property change event for that class if changed.
      /// </summary>
      private void HighLight_FireChanged( JobClass ruleClass )
      {
         // Undefined and any unlisted category raise nothing.
         switch (ruleClass)
         {
            case JobClass.SourceContainers:
               RaisePropertyChanged( nameof(HighlightSourceContainers) );
               break;
            case JobClass.SourceProfiles:
               RaisePropertyChanged( nameof(HighlightSourceProfiles) );
               break;

            case JobClass.CleanerReferences:
               RaisePropertyChanged( nameof(HighlightCleanerReference) );
               break;

            case JobClass.OutputContainers:
               RaisePropertyChanged( nameof(HighlightOutputContainers) );
               break;

            case JobClass.OutputLoggers:
               RaisePropertyChanged( nameof(HighlightOutputLoggers) );
               break;

            case JobClass.OutputFormats:
               RaisePropertyChanged( nameof(HighlightOutputFormats) );
               break;
         }
      }

      /// <summary>
      ///     Calculate highlight status for passed job class
      /// </summary>
      private PanelHighLight HighLight_Calculate( JobClass ruleClass )
      {
         // Starts with no flags and adds one per matching rule. Example: cleaner references that
         // are both current and highlighted give Selected | Highlight | Primary; source containers
         // with neither give no flags.
         PanelHighLight status = 0;

         if (_classCurrent == ruleClass)
            status |= PanelHighLight.Selected;

         if (_classHighlight == ruleClass)
            status |= PanelHighLight.Highlight;

         // Always focues cleaners on default
         if (ruleClass == JobClass.CleanerReferences)
            status |= PanelHighLight.Primary;

         return status;
      }

      #endregion

      #endregion

      #region Private Methods Command Implementation

      #region Add Rule

      /// <summary>
      /// objParam is a type key string. A non-string or unknown key builds nothing and leaves the
      /// job unchanged; each recognised key builds a rule from the shared default values.
      /// </summary>
      private void ActionAddSourceContainer( object objParam )
      {
         string  strType = objParam as string;
         RuleSource_Base rule = null;

         switch (strType)
         {
            case "directory":
               rule = new RuleSource_Directory( SharedResources.DefaultValues );
               break;

            case "azure_blob":
               rule = new RuleSource_AzureBlob( SharedResources.DefaultValues );
               break;

            case "sql_server":
               rule = new RuleSource_SQLServer( SharedResources.DefaultValues );
               break;

            case "http_request":
               rule = new RuleSource_HTTPRequest( SharedResources.DefaultValues );
               break;
         }

         if (rule != null)
         {
            // Selection is cleared before the add so that the auto-select in
            // _viewCollectionChanged leaves the new rule selected. The panel is then expanded in
            // case it was collapsed.
            ClearSelection( );

            _jobRules.SourceContainers.Add( rule );

            ShowSourceContainers = true;
         }
      }

      /// <summary>
      /// Add is allowed whenever a job is open, whatever the key.
      /// </summary>
      private bool CanAddSourceContainer( object objParam )
      {
         return HaveJob;
      }

      /// <summary>
      /// Recognises the keys csv, token, xml, json, sql_table and html_table, with the same flow as
      /// source containers.
      /// </summary>
      private void ActionAddSourceProfile( object objParam )
      {
         string  strType = objParam as string;
         RuleProfile_Base rule = null;

         switch (strType)
         {
            case "csv":
               rule = new RuleProfile_CSV( SharedResources.DefaultValues );
               break;

            case "token":
               rule = new RuleProfile_Token( SharedResources.DefaultValues );
               break;

            case "xml":
               rule = new RuleProfile_XML( SharedResources.DefaultValues );
               break;

            case "json":
               rule = new RuleProfile_JSON( SharedResources.DefaultValues );
               break;

            case "sql_table":
               rule = new RuleProfile_SQLTable( SharedResources.DefaultValues );
               break;

            case "html_table":
               rule = new RuleProfile_HTMLTable( SharedResources.DefaultValues );
               break;
         }

         if (rule != null)
         {
            ClearSelection( );

            _jobRules.SourceProfiles.Add( rule );

            ShowSourceProfiles = true;
         }
      }

      private bool CanAddSourceProfile( object objParam )
      {
         return HaveJob;
      }

      /// <summary>
      /// cleaner_file adds an external reference built without defaults. cleaner_embed adds an
      /// embedded reference that JobCreation prepares before it enters the job.
      /// </summary>
      private void ActionAddCleanerReference( object objParam )
      {
         string           strType = objParam as string;
         CleanerReference rule = null;

         switch (strType)
         {
            case "cleaner_file":
               rule = new CleanerReferenceExternal( );
               break;

            case "cleaner_embed":
               rule = new CleanerReferenceEmbedded( );

               JobCreation.InitialiseEmbeddedCleaner( rule as CleanerReferenceEmbedded );
               break;
         }

         if (rule != null)
         {
            ClearSelection( );

            _jobRules.CleanerReferences.Add( rule );

            ShowDataCleaners = true;
         }
      }

      private bool CanAddCleanerReference( object objParam )
      {
         return HaveJob;
      }

      /// <summary>
      /// Output containers recognise directory, azure_blob and sql_server.
      /// </summary>
      private void ActionAddOutputContainer( object objParam )
      {
         string  strType = objParam as string;
         RuleOutput_Base rule = null;

         switch (strType)
         {
            case "directory":
               rule = new RuleOutput_Directory( SharedResources.DefaultValues );
               break;

            case "azure_blob":
               rule = new RuleOutput_AzureBlob( SharedResources.DefaultValues );
               break;

            case "sql_server":
               rule = new RuleOutput_SQLServer( SharedResources.DefaultValues );
               break;
         }

         if (rule != null)
         {
            ClearSelection( );

            _jobRules.OutputContainers.Add( rule );

            ShowOutputContainers = true;
         }
      }

      private bool CanAddOutputContainer( object objParam )
      {
         return HaveJob;
      }

      /// <summary>
      /// Recognises eight format keys, each built from the shared default values.
      /// </summary>
      private void ActionAddOutputFormat( object objParam )
      {
         string  strType = objParam as string;
         RuleFormat_Base rule = null;

         switch (strType)
         {
            case "csv":
               rule = new RuleFormat_CSV( SharedResources.DefaultValues );
               break;

            case "token":
               rule = new RuleFormat_Token( SharedResources.DefaultValues );
               break;

            case "html":
               rule = new RuleFormat_HTML( SharedResources.DefaultValues );
               break;

            case "xml":
               rule = new RuleFormat_XML( SharedResources.DefaultValues );
               break;

            case "json":
               rule = new RuleFormat_JSON( SharedResources.DefaultValues );
               break;

            case "text_template":
               rule = new RuleFormat_TextTemplate( SharedResources.DefaultValues );
               break;

            case "sql_table":
               rule = new RuleFormat_SQLTable( SharedResources.DefaultValues );
               break;

            case "sqlite_db":
               rule = new RuleFormat_SQLiteDb( SharedResources.DefaultValues );
               break;
         }

         if (rule != null)
         {
            ClearSelection( );

            _jobRules.OutputFormats.Add( rule );

            ShowOutputFormats = true;
         }
      }

      private bool CanAddOutputFormat( object objParam )
      {
         return HaveJob;
      }

      /// <summary>
      /// Only the file key is recognised; a logger is built without default values.
      /// </summary>
      private void ActionAddOutputLogger( object objParam )
      {
         string  strType = objParam as string;
         RuleLogger_Base rule = null;

         switch (strType)
         {
            case "file":
               rule = new RuleLogger_File( );
               break;
         }

         if (rule != null)
         {
            ClearSelection( );

            _jobRules.OutputLoggers.Add( rule );

            ShowOutputLoggers = true;
         }
      }

      private bool CanAddOutputLogger( object objParam )
      {
         return HaveJob;
      }

      #endregion

      #region Edit

      /// <summary>
      /// The rules are copied to the clipboard before removal. They are then removed inside one
      /// undo batch, so a single undo brings them all back.
      /// </summary>
      private void ActionCut( object objParams )
      {
         IJobRule[] target = GetOperationTarget( objParams );

         if (target.Length > 0)
         {
            InteractiveExchangeJob.ToClipBoard( target );

            try
            {
               _jobRules.EnterUndoBatch( );

               foreach (IJobRule rule in target)
               {
                  // Each rule is removed from whichever container owns it, found by position at
                  // the time of removal.
                  IJobRuleContainer ruleContainer = rule.GetContainer( );

                  int indexDelete = ruleContainer.IndexOf( rule );
                     
                  ruleContainer.RemoveAt( indexDelete );
               }
            }
            finally
            {
               // The batch is closed in the finally block, so an exception partway through does
               // not leave it open.
               _jobRules.ExitUndoBatch( );
            }
         }
            
         // Safe blank panel
         CurrentCenterPanel = null;
      }

      /// <summary>
      /// Needs a job, a current list that is not a protected lone container, and either a rule
      /// parameter or a current list with items.
      /// </summary>
      private bool CanCut( object objParams )
      {
         return HaveJob &&
                !AreRulesReadOnly &&
                ( IsOperationTarget( objParams ) || HaveRulesSelected );
      }

      /// <summary>
      /// Copy leaves the job unchanged, so it opens no undo batch. Unlike cut, its check does not
      /// include AreRulesReadOnly.
      /// </summary>
      private void ActionCopy( object objParams )
      {
         IJobRule[] target = GetOperationTarget( objParams );

         if (target.Length > 0)
            InteractiveExchangeJob.ToClipBoard( target );
      }

      private bool CanCopy( object objParams )
      {
         return HaveJob &&
                ( IsOperationTarget( objParams ) || HaveRulesSelected );
      }

      private void ActionPaste( object objParams )
      {
         // All pasted rules go into the container for the first rule's category, chosen by the
         // job. The matching bound collection supplies the selected position.
         IJobRule[] rulesPaste = InteractiveExchangeJob.JobsFromClipBoard( );

         if (InputHelper.HasContent( rulesPaste ))
         {
            IJobRuleContainer jobRuleContainer = _jobRules.GetJobClassContainer( rulesPaste[0] );
            IBoundItemCollectionSelect propertiesView = GetJobClassView( rulesPaste[0] );
            
            try
            {
               int nInsertIndex;

               // Get insert location
               string strLocation = objParams.GetParameter<string>( string.Empty );

               // "top" inserts at 0, "bottom" after the last rule, and any other or missing
               // location at the first selected position in the matching list.
               switch (strLocation)
               {
                  case "top":
                     nInsertIndex = 0;
                     break;

                  case "bottom":
                     nInsertIndex = jobRuleContainer.Count;
                     break;

                  default:
                     // An index outside 0 to Count is then replaced by Count. With four rules, 7
                     // or -1 both become 4 and the rules are appended.
                     nInsertIndex = propertiesView.FirstSelectedIndex( );
                     break;
               }

               // Check	for	valid index
               if (nInsertIndex < 0 ||
                   nInsertIndex > jobRuleContainer.Count)
               {
                  // Append to end of list
                  nInsertIndex = jobRuleContainer.Count;
               }

               // All inserts share one undo batch, so one undo removes the whole paste.
               _jobRules.EnterUndoBatch( );

               ClearSelection( );

               // Each rule goes in directly after the rule inserted before it. With clipboard
               // order A, B, C and an index of 2, the container ends up holding A, B, C starting
               // at position 2.
               foreach (IJobRule rule in rulesPaste)
               {
                  // Attach rule
                  jobRuleContainer.Insert( nInsertIndex++,
                                           rule );
               }
            }
            finally
            {
               _jobRules.ExitUndoBatch( );
            }
         }
      }

      /// <summary>
      /// Requires clipboard data that InteractiveExchangeJob reports as job rules.
      /// </summary>
      private bool CanPaste( object objParams )
      {
         return HaveJob &&
                !AreRulesReadOnly &&
                InteractiveExchangeJob.HasJobClipboardData( );
      }

      private void ActionDuplicate( object objParams )
      {
         // Each target is cloned through ICloneable and the clone is inserted right after its
         // original. Example: A, B, C with B duplicated becomes A, B, B', C.
         IJobRuleElement[] target = GetOperationTarget( objParams );

         try
         {
            _jobRules.EnterUndoBatch( );

            ClearSelection( );

            foreach (IJobRuleElement element in target)
            {
               IJobRuleContainer container = element.GetContainer( );

               // Elements with no container are skipped.
               if (container != null)
               {
                  int index = container.IndexOf( element );
                  
                  IJobRule clone = (IJobRule)( (ICloneable)element ).Clone( );

                  container.Insert( index + 1,
                                    clone );
               }
            }
         }
         finally
         {
            _jobRules.ExitUndoBatch( );
         }
      }

      private bool ActionCanDuplicate( object objParams )
      {
         return HaveJob &&
                !AreRulesReadOnly &&
                ( IsOperationTarget( objParams ) || HaveRulesSelected );
      }

      /// <summary>
      /// Same removal as cut without the clipboard copy. All removals form one undo batch and the
      /// centre panel is emptied afterwards.
      /// </summary>
      private void ActionDelete( object objParams )
      {
         IJobRuleElement[] target = GetOperationTarget( objParams );

         try
         {
            _jobRules.EnterUndoBatch( );

            foreach (IJobRule rule in target)
            {
               IJobRuleContainer ruleContainer = rule.GetContainer( );

               int indexDelete = ruleContainer.IndexOf( rule );
                  
               ruleContainer.RemoveAt( indexDelete );
            }
         }
         finally
         {
            _jobRules.ExitUndoBatch( );
         }
            
         // Safe blank panel
         CurrentCenterPanel = null;
      }

      private bool ActionCanDelete( object objParams )
      {
         return HaveJob &&
                !AreRulesReadOnly &&
                ( IsOperationTarget( objParams ) || HaveRulesSelected );
      }

      private void ActionMoveUp( object objParam )
      {
         try
         {
            _jobRules.EnterUndoBatch( );

            // The indices are copied to a list before any move, so the loop works on a fixed set
            // while the view changes. Each selected rule shifts one place toward the top within
            // its container, and the whole move forms one undo batch.
            IList<int> selectedList = _viewCurrent.GetSelectedIndexes( false ).ToList( );

            foreach (int nIndex in selectedList)
            {
               IJobRule rule = _viewCurrent.ItemAt( nIndex ) as IJobRule;

               rule?.GetContainer( ).MoveItem( nIndex,
                                               -1 );
            }
         }
         finally
         {
            _jobRules.ExitUndoBatch( );
         }
      }

      private bool ActionCanMoveUp( object objParam )
      {
         if (!HaveJob)
            return false;

         // The current list decides whether its selection can move; without a current list the
         // answer is false.
         return _viewCurrent?.SelectionCanMoveUp( ) ?? false;
      }

      private void ActionMoveDown( object objParam )
      {
         try
         {
            _jobRules.EnterUndoBatch( );

            // Same as MoveUp, but it passes true to GetSelectedIndexes and shifts each rule by +1.
            IList<int> selectedList = _viewCurrent.GetSelectedIndexes( true ).ToList( );

            foreach (int nIndex in selectedList)
            {
               IJobRule rule = _viewCurrent.ItemAt( nIndex ) as IJobRule;

               rule?.GetContainer( ).MoveItem( nIndex,
                                               1 );
            }
         }
         finally
         {
            _jobRules.ExitUndoBatch( );
         }
      }

      private bool ActionCanMoveDown( object objParam )
      {
         if (!HaveJob)
            return false;

         return _viewCurrent?.SelectionCanMoveDown( ) ?? false;
      }

      private void ActionUndo( object objParam )
      {
         // The rule touched by the top marker is selected before undoing, so the change being
         // reverted is in view.
         Redo_PreProcess( _jobRules.UndoBroker.UndoStack.Marker );
         _jobRules.UndoBroker.UndoStack.Undo( );
      }

      private bool ActionCanUndo( object objParam )
      {
         if (!HaveJob)
            return false;

         return _jobRules.UndoBroker.UndoStack.CanUndo( );
      }

      private void ActionRedo( object objParam )
      {
         // Selection follows the change twice: before the redo for the current marker, and after
         // it for the marker the stack then reports.
         Redo_PreProcess( _jobRules.UndoBroker.UndoStack.Marker );
         _jobRules.UndoBroker.UndoStack.Redo( );
         Redo_PostProcess( _jobRules.UndoBroker.UndoStack.Marker );
      }

      private bool ActionCanRedo( object objParam )
      {
         if (!HaveJob)
            return false;

         return _jobRules.UndoBroker.UndoStack.CanRedo( );
      }

      #endregion

      #endregion
   }
}
