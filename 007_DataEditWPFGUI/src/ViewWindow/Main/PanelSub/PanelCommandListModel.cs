/*
 * Shows the application's macro commands as a filterable, selectable list. The constructor takes
 * the command list and wraps each RoutedCommand in a CommandItem through a bound collection, and
 * each change of SearchText reloads that collection from FilteredList. The execute and edit
 * commands find their target through ResolveCommand, which prefers a CommandItem passed as the
 * parameter and otherwise uses the first selected item. RefreshCommandBindings is called by the
 * view to re-query each item's executable state.
 */
using DataEdit.WPFGUI.Commands;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSub.Model;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSub.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.WPFGUI.Command.Model;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSub
{
    public class PanelCommandListModel : BasePanelSubModel
    {
        #region Constructor & Dispose
        public PanelCommandListModel(IViewModel modelZone) : base(modelZone)
        {
            // This list is the one FilteredList reads on every refresh.
            _applicationCommands = DataEdit.WPFGUI.Commands.Macro.CommandMacros.CommandList;
            // The factory wraps each RoutedCommand loaded into the collection in a CommandItem for
            // display.
            _viewCommands = new BoundItemCollectionSelect<RoutedCommand, CommandItem>(
                rule => new CommandItem(rule)
            );

            // The initial fill uses the search text as it stands, which is still unset.
            RefreshCommandList();

            EnvironmentHelper.InDesignMode();
        }
        /// <summary>
        /// Clears up operation
        /// </summary>
        protected override void DisposeObject()
        {
            EnvironmentHelper.InDesignMode();

            base.DisposeObject();
        }
        #endregion

        #region Bound Properties
        public BoundItemCollectionSelect<RoutedCommand, CommandItem> ViewCommands
        {
            get { return _viewCommands; }
        }
        // The text to filter the commands with.
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                // The list is rebuilt only when the text actually changed.
                if (SetAndNotify(ref _searchText, value))
                {
                    RefreshCommandList();
                };
            }
        }
        public void RefreshCommandBindings()
        {
            foreach (var c in _viewCommands)
            {
                c.RefreshExecute();
            }
        }
        #endregion
        #region Commands
        public ICommand CommandClearSearch
        {
            get { return _cmdClearSearch ??= new RelayCommand(ActionClearSearch, CanClearSearch); }
        }
        private RelayCommand _cmdClearSearch;
        // Command Action - Clear Search
        private void ActionClearSearch(object obj)
        {
            // Clearing goes through the setter, so the full list is reloaded.
            SearchText = null;
        }
        // Command Can Execute - Clear Search
        private bool CanClearSearch(object obj)
        {
            return !string.IsNullOrEmpty(_searchText);
        }
        // Command - Execute Applied Action
        public ICommand CommandExecuteCommand
        {
            get { return _cmdExecuteCommand ??= new RelayCommand(ActionExecuteCommand, CanExecuteCommand); }
        }
        private RelayCommand _cmdExecuteCommand;
        // Command Action - Execute Action
        private void ActionExecuteCommand(object obj)
        {
            RoutedCommand cmdResolved = ResolveCommand(obj);
            // With a null target, WPF routes the command from the element that has keyboard focus;
            // nothing runs when no command resolves.
            cmdResolved?.Execute(null, null);
        }
        // Command Can Execute - Execute Action
        private bool CanExecuteCommand(object obj)
        {
            RoutedCommand cmdResolved = ResolveCommand(obj);
            // Disabled both when nothing resolves and when the routed command cannot run right
            // now.
            return (cmdResolved != null) && (cmdResolved.CanExecute(null, null));
        }
        // Command - Edit Action
        public ICommand CommandEditCommands
        {
            get { return _cmdEditCommands ??= new RelayCommand(ActionEditCommands, CanEditCommands); }
        }
        private RelayCommand _cmdEditCommands;
        // Command Action - Edit Action
        private void ActionEditCommands(object obj)
        {
            // Find the action
            RoutedCommand cmdResolved = ResolveCommand(obj);
            // Pick the action to edit
            ApplicationExCommands.CommandsEdit.Execute(cmdResolved, null);
        }
        // Command Can Execute - Edit Action
        private bool CanEditCommands(object obj)
        {
            return ResolveCommand(obj) != null;
        }
        #endregion
        #region Protected & Private members
        private readonly IList<RoutedCommand> _applicationCommands;
        private readonly BoundItemCollectionSelect<RoutedCommand, CommandItem> _viewCommands;
        private string _searchText;


        // Fills the command list with the filtered command list.
        private void RefreshCommandList()
        {
            _viewCommands.Load(FilteredList());
        }

        // Returns an enumerable of the filtered command
        private IEnumerable<RoutedCommand> FilteredList()
        {
            // Yields lazily, so the search text is read when Load enumerates. Each command is
            // tested in turn: ID, then HelpText (RPS commands only), then Name, then the display
            // strings of its key gestures. The matched flag stops the later tests once one hits,
            // so a command is yielded at most once even if several fields match.
            int index = 0;
            // The pattern is built once per pass and used for every field of every command.
            string wildCard = _searchText.MakeOpenWildcard();

            while (index < _applicationCommands.Count)
            {
                RoutedCommand command = _applicationCommands[index];
                RoutedRPSCommand cmdRPS = command as RoutedRPSCommand;
                bool matched = false;

                // Only RPS commands carry an ID and help text to match on.
                if (cmdRPS != null)
                {
                    if (
                        (!matched && cmdRPS.ID.IsWildcardMatch(wildCard, true))
                        || (!matched && cmdRPS.HelpText.IsWildcardMatch(wildCard, true))
                        )
                    {
                        matched = true;
                        yield return _applicationCommands[index];
                    };
                };

                if(!matched)
                if (command.Name.IsWildcardMatch(wildCard, true))
                {
                   matched = true;
                    yield return _applicationCommands[index];
                }

                // Key gestures are matched by their display text in the current culture, so a
                // command can be found by its shortcut.
                if (!matched)
                if (
                        command.InputGestures.OfType<KeyGesture>()
                            .Select(g => g.GetDisplayStringForCulture(CultureInfo.CurrentCulture))
                            .Any(g => g.IsWildcardMatch(wildCard, true))
                        )
                {
                    matched = true;
                    yield return _applicationCommands[index];
                }
                // The index moves on only after all tests for this command are done.
                index++;
            };
        }

        /// <summary>
        /// Returns the command from an explicit CommandItem parameter, else the first selected
        /// item, else null.
        /// </summary>
        private RoutedCommand ResolveCommand(object obj)
        {
            // Use the passed in command if available
            if (obj is CommandItem cmdItem)
            {
                return cmdItem.Command;
            }

            // Use selected command if available;
            RoutedCommand cmdSelected = _viewCommands.FirstSelectedItem();
            if (cmdSelected != null)
            {
                return cmdSelected;
            };

            // Otherwise not available
            return null;
        }
        #endregion
    }
}
