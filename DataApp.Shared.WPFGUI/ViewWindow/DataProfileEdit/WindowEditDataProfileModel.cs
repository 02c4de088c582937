using System.Collections.ObjectModel;
using System.Linq;
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.Engine.FormatList.Helper;
using DataApp.Shared.WPFGUI.Shared.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit.Params;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.Helper;

namespace DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit
{
    /// <summary>
    /// Edits a copy of the data profiles (delimiters, header and quoting, file extensions and
    /// associations, clipboard use). Nothing reaches the caller's profiles until Save hands the
    /// edited copy to the parameters' save action.
    /// </summary>
    public class WindowEditDataProfileModel : BaseWindowViewModel, IDialogOperation
    {
        private DataProfileEditParams _parameters;
        private readonly ObservableCollection<DataProfile> _profiles = new ObservableCollection<DataProfile>();
        private DataProfile _currentProfile;
        private bool _saved;

        private RelayCommand _cmdAdd;
        private RelayCommand _cmdRemove;
        private RelayCommand _cmdMoveUp;
        private RelayCommand _cmdMoveDown;
        private RelayCommand _cmdResetDefaults;

        /// <summary>
        /// Setting the parameters loads a copy of each of their profiles for editing.
        /// </summary>
        public DataProfileEditParams Parameters
        {
            get => _parameters;
            set
            {
                _parameters = value;
                _profiles.Clear();
                if (_parameters?.DataProfiles != null)
                {
                    foreach (DataProfile profile in _parameters.DataProfiles)
                    {
                        _profiles.Add(new DataProfile(profile));
                    }
                }
                CurrentProfile = _profiles.FirstOrDefault();
                RaisePropertyChanged(nameof(Parameters));
            }
        }

        public ObservableCollection<DataProfile> Profiles => _profiles;

        public DataProfile CurrentProfile
        {
            get => _currentProfile;
            set => SetAndNotify(ref _currentProfile, value);
        }

        public RelayCommand CommandAdd => _cmdAdd ??= new RelayCommand(ActionAdd);
        public RelayCommand CommandRemove => _cmdRemove ??= new RelayCommand(ActionRemove, CanRemove);
        public RelayCommand CommandMoveUp => _cmdMoveUp ??= new RelayCommand(ActionMoveUp, CanMoveUp);
        public RelayCommand CommandMoveDown => _cmdMoveDown ??= new RelayCommand(ActionMoveDown, CanMoveDown);
        public RelayCommand CommandResetDefaults => _cmdResetDefaults ??= new RelayCommand(ActionResetDefaults);

        /// <summary>
        /// With "Save", the edited profiles go to the save action; any other parameter discards
        /// them. The result is the window's dialog result: true once the profiles were saved.
        /// </summary>
        public bool? CompleteOperation(string parameter)
        {
            if (parameter == "Save" && _parameters?.ActionSave != null)
            {
                _parameters.ActionSave(CreateCollection());
                _saved = true;
                _parameters.ActionSaved?.Invoke();
            }
            return _saved;
        }

        public bool CanCompleteOperation(string parameter)
        {
            return true;
        }

        private DataProfileCollection CreateCollection()
        {
            DataProfileCollection dataProfiles = new DataProfileCollection();
            foreach (DataProfile profile in _profiles)
            {
                dataProfiles.Add(profile);
            }
            return dataProfiles;
        }

        /// <summary>
        /// The new profile is named "Profile" (or "Profile 2" and so on) and goes after the
        /// current one.
        /// </summary>
        private void ActionAdd(object objParam)
        {
            DataProfileCollection names = CreateCollection();
            int index = _currentProfile == null ? _profiles.Count : _profiles.IndexOf(_currentProfile) + 1;
            DataProfile profile = names.InsertNextName(index, "Profile");
            profile.FieldSeparate = ",";
            profile.FieldOpen = "\"";
            profile.FieldClose = "\"";
            profile.FirstRowHeader = true;
            _profiles.Insert(names.IndexOf(profile), profile);
            CurrentProfile = profile;
        }

        private void ActionRemove(object objParam)
        {
            int index = _profiles.IndexOf(_currentProfile);
            _profiles.RemoveAt(index);
            CurrentProfile = _profiles.Count == 0 ? null : _profiles[System.Math.Min(index, _profiles.Count - 1)];
        }

        private bool CanRemove(object objParam)
        {
            return _currentProfile != null;
        }

        private void ActionMoveUp(object objParam)
        {
            int index = _profiles.IndexOf(_currentProfile);
            _profiles.Move(index, index - 1);
        }

        private bool CanMoveUp(object objParam)
        {
            return _currentProfile != null && _profiles.IndexOf(_currentProfile) > 0;
        }

        private void ActionMoveDown(object objParam)
        {
            int index = _profiles.IndexOf(_currentProfile);
            _profiles.Move(index, index + 1);
        }

        private bool CanMoveDown(object objParam)
        {
            return _currentProfile != null && _profiles.IndexOf(_currentProfile) < _profiles.Count - 1;
        }

        /// <summary>
        /// Replaces the edited list with the built-in profiles; the caller's profiles change only
        /// on save.
        /// </summary>
        private void ActionResetDefaults(object objParam)
        {
            DataProfileCollection defaults = new DataProfileCollection();
            DataProfileHelper.ResetDefaults(defaults);
            _profiles.Clear();
            foreach (DataProfile profile in defaults)
            {
                _profiles.Add(profile);
            }
            CurrentProfile = _profiles.FirstOrDefault();
        }
    }
}
