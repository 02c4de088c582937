/*
 * Builds and applies the list of file association changes shown in the main window. Changes_Load
 * compares the extensions that are already associated with those claimed by data profiles marked
 * for association. It produces Leave, Add and Remove rows and a count of real changes, and the
 * constructor turns that count into the opening message. The apply command performs each row's
 * action through ExtensionHelper, tells the shell that associations changed and reports how many
 * were applied. It then reloads the list so it matches the new registry state.
 */
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.FormatList.Helper;
using DataEdit.Extensions.WPFGUI.Contract;
using DataEdit.Extensions.WPFGUI.Helper;
using DataEdit.Extensions.WPFGUI.Services;
using DataEdit.Extensions.WPFGUI.ViewWindow.Main.Model;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using DataEdit.Extensions.WPFGUI.InterOp;

namespace DataEdit.Extensions.WPFGUI.ViewWindow.Main
{
    public class WindowMainModel : BaseComponentViewModel
    {
        #region Variables

        private string _actionMessage = string.Empty;

        private int _changeCount;

        private List<AscChange> _listChanges = new List<AscChange>();

        private RelayCommand _relayCmdApplyChanges;

        #endregion

        #region Constructor

        public WindowMainModel()
        {
            _changeCount = Changes_Load();
            if (_changeCount == 0)
            {
                _actionMessage = "There are no file associations to apply:";
            }
            else
            {
                _actionMessage = string.Format("Click 'Apply' to update {0} file associations:", _changeCount);
            }
        }
        #endregion Constructor

        #region Properties

        public string ActionMessage
        {
            get => _actionMessage;

            set => SetAndNotify(ref _actionMessage, value, nameof(ActionMessage));
        }

        /// <summary>
        /// Each load fills a new list instance, so the property-change notice that follows a
        /// reload shows the new list.
        /// </summary>
        public List<AscChange> ListChanges => _listChanges;

        #endregion

        #region Commands

        public RelayCommand CommandApplyChanges => _relayCmdApplyChanges
            ?? (_relayCmdApplyChanges = new RelayCommand(ActionApplyChanges, ActionCanApplyChanges));

        private void ActionApplyChanges(object objParam)
        {
            // A command parameter of "force" treats every row as Add, so rows marked Leave or
            // Remove are registered again.
            var force = objParam.GetParameter(string.Empty) == "force";
            var applied = Changes_Apply(force);
            ActionMessage = string.Format("{0} file associations applied.", applied);

            // The reload refreshes the rows and the count that ActionCanApplyChanges uses, while
            // the message set above is kept.
            _changeCount = Changes_Load();
            RaisePropertyChanged(nameof(ListChanges));
        }

        private bool ActionCanApplyChanges(object objParam)
        {
            // Forcing needs at least one row; without force the command is enabled only while Add
            // or Remove changes are pending.
            var force = objParam.GetParameter(string.Empty) == "force" && _listChanges.Count > 0;
            return force || _changeCount > 0;
        }
        #endregion

        #region Methods: Host Closing

        public bool ConfirmClose()
        {
            // This model never vetoes closing.
            return true;
        }
        #endregion

        #region Helper: Changes

        private int Changes_Load()
        {
            var resourceService = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();

            // Existing
            var existing = new HashSet<string>(ExtensionHelper.Associations_LoadList());

            // Combine
            var all = DataApp.Shared.Engine.FormatList.Helper.DataProfileHelper.GetAllExtensionProfiles(resourceService.DataProfiles, false);
            // Extensions that already have a row, so when two associating profiles share an
            // extension only the first profile in the list gets it.
            var setProfiles = new HashSet<string>();

            var changes = 0;
            _listChanges = new List<AscChange>();
            foreach (var profile in all)
            {
                if (profile.FileAssociate)
                {
                    foreach (var ext in profile.GetExtensions())
                    {
                        if (!setProfiles.Contains(ext))
                        {
                            setProfiles.Add(ext);

                            AscChange ch;
                            // An extension that is already associated is left alone and counts as
                            // no change; otherwise it is marked for adding.
                            if (existing.Contains(ext))
                            {
                                ch = new AscChange
                                {
                                    Name = "Leave '" + profile.DisplayNameFile + "'", Extenion = ext,
                                    Action = UpdateAction.None
                                };
                            }
                            else
                            {
                                ch = new AscChange
                                {
                                    Name = "Add '" + profile.DisplayNameFile + "'", Extenion = ext,
                                    Action = UpdateAction.Add
                                };
                            }

                            _listChanges.Add(ch);

                            if (ch.Action != UpdateAction.None)
                            {
                                ++changes;
                            }
                        }
                    }
                }
            }

            // Now remaining existing that need removing.
            foreach (var ext in existing.Where(ext => !setProfiles.Contains(ext)))
            {
                // Associated extensions that no associating profile claims are marked for removal.
                // For example, existing ".csv" and ".old" with profiles claiming ".csv" and ".tsv"
                // give Leave .csv, Add .tsv and Remove .old, a count of 2.
                var ch = new AscChange
                {
                    Name = "Remove", Extenion = ext, Action = UpdateAction.Remove
                };
                _listChanges.Add(ch);

                ++changes;
            }

            // Sort
            _listChanges.Sort(delegate (AscChange left, AscChange right) { return string.CompareOrdinal(left.Extenion, right.Extenion); });
            // The rows are sorted by extension with ordinal comparison, so the example lists .csv,
            // .old, .tsv; the returned count ignores Leave rows.
            return changes;
        }

        private int Changes_Apply(bool force)
        {
            var envService = ApplicationInstance.Current.Services.Locate<IAppEnvironmentService>();
            var editService = envService as AppEnvironmentEditService;

            var nCount = 0;
            // Only this tool's own environment service supplies the editor path; with any other
            // service nothing is applied and 0 is returned.
            if (editService != null)
            {
                // Apply
                foreach (var ch in _listChanges)
                {
                    // Each Add, forced or not, passes the extension and the editor executable path
                    // to Association_Create and counts one; each Remove deletes the association
                    // and counts one.
                    var action = force ? UpdateAction.Add : ch.Action;
                    switch (action)
                    {
                        case UpdateAction.Add:
                            ExtensionHelper.Association_Create(ch.Extenion, editService.ExePath);
                            ++nCount;
                            break;

                        case UpdateAction.Remove:
                            ExtensionHelper.Association_Delete(ch.Extenion);
                            ++nCount;
                            break;

                        case UpdateAction.None:
                            break;
                    }
                }

                // Notify
                try
                {
                    // SHCNE_ASSOCCHANGED with a flush asks the shell to refresh association data,
                    // and an error here is swallowed so the applied count is still returned. An
                    // exception from ExtensionHelper inside the loop is not caught, so the later
                    // rows are not applied.
                    Shell.SHChangeNotify(Shell.SHCNE_ASSOCCHANGED, Shell.SHCNF_FLUSH,
                        System.IntPtr.Zero, System.IntPtr.Zero);
                }
                catch (System.Exception)
                {
                }
            }

            return nCount;
        }
        #endregion
    }
}
