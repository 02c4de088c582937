/*
 * View model for the split-output settings of a format rule. It passes the rule's SplitFile flag
 * and row selector ID through to the rule, and builds a list of candidate row selectors from each
 * cleaner referenced by the enclosing job. Any change on the rule re-raises every derived
 * property, so the enable state and the warning and information flags stay in step with the rule.
 * The selector list is loaded once, in the constructor. Disposing detaches the rule's handler and
 * clears the reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DataApp.Shared.WPFGUI.Model;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using DataStream.Engine.Job;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.Engine.Job.Helper;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;
using DataStream.WPFGUI.Contract;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;

using ZoneManager = WelmeLio.Core.Architecture.ZoneManager;

namespace DataStream.WPFGUI.Component.ViewModel;

/////////////////////////////////////////////////////////////////////////

public class SplitOutputModel : BaseViewModel
{
    private RuleFormat_Base _ruleSplit;
    private readonly BoundCollection<RowSelectorItem> _listRowSelectors = [];

    public SplitOutputModel(RuleFormat_Base textFile)
    {
        _ruleSplit = textFile;
        _ruleSplit.PropertyChanged += _ruleSplit_PropertyChanged;

        // ListRowSelectors is a lazy iterator, so the cleaners are opened only when Load
        // enumerates it, here during construction.
        _listRowSelectors.Load(ListRowSelectors());

        // Raised only after the list is filled, because both flags depend on whether the rule's
        // selector ID matches a loaded item.
        RaisePropertyChanged(nameof(ShowWarning));
        RaisePropertyChanged(nameof(ShowInformation));
    }

    protected override void DisposeObject()
    {
        if (_ruleSplit != null)
        {
            _ruleSplit.PropertyChanged -= _ruleSplit_PropertyChanged;
            _ruleSplit = null;
        }

        base.DisposeObject();
    }

    public bool SplitFile
    {
        get => Rule.SplitFile;
        set => Rule.SplitFile = value;
    }

    public Guid? SplitRowSelectorID
    {
        get => Rule.SplitRowSelectorID;
        set => Rule.SplitRowSelectorID = value;
    }
    

    public bool EnableSelector => Rule.SplitFile;

    public BoundCollection<RowSelectorItem> RowSelectors => _listRowSelectors;

    public RuleFormat_Base Rule => _ruleSplit;

    /// <summary>
    /// True when splitting is on but no loaded item has the rule's SplitRowSelectorID. Examples are
    /// a null ID, which never equals a Guid, or an ID whose selector has SetGroupName unset. While
    /// splitting is on, ShowInformation is the exact opposite; with splitting off, both are false.
    /// </summary>
    public bool ShowWarning
    {
        get
        {
            if (!_ruleSplit.SplitFile)
                return false;

            return _listRowSelectors.FirstOrDefault(item => item.SelectorID == _ruleSplit.SplitRowSelectorID) == null;
        }
    }

    public bool ShowInformation
    {
        get
        {
            if (!_ruleSplit.SplitFile)
                return false;

            return _listRowSelectors.FirstOrDefault(item => item.SelectorID == _ruleSplit.SplitRowSelectorID) != null;
        }
    }


    #region Events

    /// <summary>
    /// Ignores which property changed and re-raises every dependent property, since SplitFile and
    /// SplitRowSelectorID each feed several of them.
    /// </summary>
    private void _ruleSplit_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        RaisePropertyChanged(nameof(SplitFile));
        RaisePropertyChanged(nameof(EnableSelector));
        RaisePropertyChanged(nameof(SplitRowSelectorID));
        RaisePropertyChanged(nameof(ShowWarning));
        RaisePropertyChanged(nameof(ShowInformation));
    }

    /// <summary>
    /// Walks from the rule to its root element. If the root is JobRules, each cleaner reference is
    /// opened through the shared cache, and only row selectors with SetGroupName true are yielded.
    /// A handle whose DataCleaner is null adds nothing, and any other root gives an empty sequence.
    /// Each handle is disposed once its selectors have been yielded.
    /// </summary>
    private IEnumerable<RowSelectorItem> ListRowSelectors()
    {
        ICleanerResourceService sharedResource = ZoneManager.ZoneApplication.Current.Services.Locate<ICleanerResourceService>();

        if (ElementExtensions.GetRootElement(_ruleSplit) is JobRules jobRules)
        {
            foreach (CleanerReference cleanerRef in jobRules.CleanerReferences)
            {
                using (OpenCleanerHandle cleanerHandle = sharedResource.OpenCleanerCache.Open(cleanerRef))
                {
                    if (cleanerHandle.DataCleaner != null)
                    {
                        foreach (RuleSelectionRow_Base rowSel in cleanerHandle.DataCleaner.RowSelectors.Where(rowSel => rowSel.SetGroupName == true))
                        {
                            yield return new RowSelectorItem(rowSel);
                        }
                    }
                }
            }
        }
    }
    #endregion
}
