/*
 * Wraps a RoutedCommand for display in a list, giving its ID, first shortcut and whether it can
 * run. CanExecute is queried once and cached, and Execute relies on that cached value until
 * RefreshExecute clears it and notifies bindings.
 */
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.WPFGUI.Command.Helper;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSub.Model
{
    public class CommandItem : ItemSelect<RoutedCommand>
    {
        private string _shortCut;
        private bool? _canExecute;


        public CommandItem(RoutedCommand routedCommand)
            : base(routedCommand)
        {
        }

        public RoutedCommand Command => Model;



        public string DisplayName => CommandHelper.GetID(Model);
        public string ShortCut
        {
            get
            {
                if(_shortCut == null)
                {
                    // A null result is not cached, so the lookup repeats on every read.
                    _shortCut = CommandHelper.FirstShortCut(Model); 
                }

                return _shortCut;
            }
        }


        public bool CanExecute
        {
            get
            {
                if (!_canExecute.HasValue)
                {
                    // With a null target, WPF checks the command against the element that has
                    // keyboard focus.
                    _canExecute = Model.CanExecute(null, null);
                }

                return _canExecute.Value;
            }

        }
        public void Execute()
        {
            // Uses the cached answer, which holds until RefreshExecute clears it.
            if (CanExecute)
            {
                Model.Execute(null, null);
            }
        }

        public void RefreshExecute()
        {
            _canExecute = null;
            RaisePropertyChanged(nameof(CanExecute));
        }
    }
}
