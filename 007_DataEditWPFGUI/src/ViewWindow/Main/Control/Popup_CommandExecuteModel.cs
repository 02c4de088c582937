/*
 * Backs a popup that lists the application's routed commands, filtered by search text, and runs
 * the one the user picks. The first open reads the command list from CommandMacros and builds the
 * bound collection. After that, each open and each SearchText change reloads that collection
 * through FilteredList. Closing clears the collection and resets the search text. Execution takes
 * a passed CommandItem, or else the only listed command or the first selected one, and closes the
 * popup before running it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DataEdit.WPFGUI.Commands.Macro;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSub.Model;
using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.WPFGUI.Command.Model;

namespace DataEdit.WPFGUI.ViewWindow.Main.Control
{
    // View model for the popup to search and execute application commands
    public class Popup_CommandExecuteModel : NotificationObject
    {
        /// <summary>
        /// Stays null until IsOpen first becomes true, which is when the command list is read.
        /// </summary>
        private IList<RoutedCommand> _applicationCommands;
        /// <summary>
        /// Created lazily together with _applicationCommands, so ViewCommands returns null before
        /// the first open.
        /// </summary>
        private BoundItemCollectionSelect<RoutedCommand, CommandItem> _viewCommands;
        private string _searchText;
        private RelayCommand _cmdClearSearch;
        private RelayCommand _cmdExecuteCommand;
        private RelayCommand _cmdClose;
        private bool _isOpen;

        public Popup_CommandExecuteModel()
        {
        }

        public BoundItemCollectionSelect<RoutedCommand, CommandItem> ViewCommands => _viewCommands;

        public string SearchText
        {
            get => _searchText;
            set
            {
                // Reloads only when SetAndNotify reports a change, so assigning the same text
                // again does not rebuild the list.
                if (SetAndNotify(ref _searchText, value))
                {
                    RefreshCommandList();
                }
            }
        }

        public bool IsOpen
        {
            get => _isOpen;
            set
            {
                if (!Equals(_isOpen, value))
                {
                    // Reads the old value before the assignment below, so this branch runs only on
                    // the closed-to-open transition.
                    if (!_isOpen)
                    {
                        // Initialize command list - must be after engine load
                        if (_applicationCommands == null)
                        {
                            _applicationCommands = CommandMacros.CommandList;
                            _viewCommands = new BoundItemCollectionSelect<RoutedCommand, CommandItem>(rule => new CommandItem(rule));
                            // Raised because ViewCommands now returns a new collection instead of
                            // null, so bindings must pick it up.
                            RaisePropertyChanged(nameof(ViewCommands));
                        }
                        RefreshCommandList();
                    }

                    _isOpen = value;
                    if (!_isOpen)
                    {
                        _viewCommands.Clear();
                        SearchText = null;
                    }
                    RaisePropertyChanged(nameof(IsOpen));
                }
            }
        }

        /// <summary>
        /// Asks each listed item to re-evaluate whether it can execute. Returns early before the
        /// first open because the collection does not exist yet.
        /// </summary>
        public void RefreshCommandBindings()
        {
            if (_viewCommands == null)
            {
                return;
            }
            foreach (var documentView in _viewCommands)
            {
                documentView.RefreshExecute();
            }
        }

        public ICommand CommandClearSearch =>
            _cmdClearSearch ?? (_cmdClearSearch = new RelayCommand(ActionClearSearch, CanClearSearch));

        public ICommand CommandExecuteCommand =>
            _cmdExecuteCommand ?? (_cmdExecuteCommand = new RelayCommand(ActionExecuteCommand, CanExecuteCommand));

        public ICommand CommandClose => _cmdClose ?? (_cmdClose = new RelayCommand(ActionClose));

        private void ActionClearSearch(object obj)
        {
            SearchText = null;
        }

        private bool CanClearSearch(object obj)
        {
            return !string.IsNullOrEmpty(_searchText);
        }

        /// <summary>
        /// A CommandItem parameter runs that item directly. Otherwise, a list with exactly one
        /// entry runs that entry even when nothing is selected, and a longer list falls back to the
        /// first selected command. For example, search text that leaves a single match lets it run
        /// without selecting it.
        /// </summary>
        private void ActionExecuteCommand(object obj)
        {
            if (obj is CommandItem viewItem)
            {
                // Closing clears the list, but the item is already held in viewItem, so it can
                // still run afterwards.
                IsOpen = false;
                viewItem.Execute();
                return;
            }

            RoutedCommand command = null;
            if (_viewCommands.Count == 1)
            {
                command = _viewCommands[0].Model;
            }
            command ??= _viewCommands.FirstSelectedItem();

            if (command != null)
            {
                IsOpen = false;
                // A null target makes the routed command start from the element that has keyboard
                // focus.
                command.Execute(obj, null);
            }
        }

        /// <summary>
        /// A CommandItem parameter reports its own state; without one, only the first selected
        /// command is checked.
        /// </summary>
        private bool CanExecuteCommand(object obj)
        {
            if (obj is CommandItem viewItem)
            {
                return viewItem.CanExecute;
            }
            RoutedCommand command = _viewCommands.FirstSelectedItem();
            return command != null && command.CanExecute(obj, null);
        }

        private void ActionClose(object obj) => IsOpen = false;

        private void RefreshCommandList()
        {
            _viewCommands.Load(FilteredList());
        }

        /// <summary>
        /// Runs lazily when Load enumerates it, and yields each command at most once, in list
        /// order. A RoutedRPSCommand is tested on ID, then HelpText. Any command not yet matched is
        /// tested on Name, then on the display strings of its key gestures.
        /// </summary>
        private IEnumerable<RoutedCommand> FilteredList()
        {
            int i = 0;
            // The pattern is built once per enumeration from the search text at that moment.
            string wildCard = _searchText.MakeOpenWildcard();
            while (i < _applicationCommands.Count)
            {
                RoutedCommand command = _applicationCommands[i];
                // Tracks whether the command was already yielded, so later tests cannot yield it a
                // second time.
                bool matched = false;
                if (command is RoutedRPSCommand valmemexCommand)
                {
                    if (valmemexCommand.ID.IsWildcardMatch(wildCard, true) || valmemexCommand.HelpText.IsWildcardMatch(wildCard, true))
                    {
                        matched = true;
                        yield return _applicationCommands[i];
                    }
                }

                if (!matched && command.Name.IsWildcardMatch(wildCard, true))
                {
                    matched = true;
                    yield return _applicationCommands[i];
                }

                if (!matched)
                {
                    // Only KeyGesture entries are considered, shown as text in the current
                    // culture, so typing part of a shortcut's displayed form can find the command.
                    if (command.InputGestures.OfType<KeyGesture>().Select(g => g.GetDisplayStringForCulture(System.Globalization.CultureInfo.CurrentCulture)).Any(g => g.IsWildcardMatch(wildCard, true)))
                    {
                        matched = true;
                        yield return _applicationCommands[i];
                    }
                }

                i++;
            }
        }
    }
}
