// Replacement for the framework's shortcut-key helper (WelmeLio.Core.WPFGUI.Command.Helper); called members only.
using System.Windows.Input;

namespace WelmeLio.Core.WPFGUI.Command.Helper
{
    public static class GestureHelper
    {
        /// <summary>
        /// True for keys that can be the key of a shortcut: not a modifier, lock or system key on
        /// its own.
        /// </summary>
        public static bool IsUsable(Key key)
        {
            switch (key)
            {
                case Key.None:
                case Key.LeftCtrl:
                case Key.RightCtrl:
                case Key.LeftShift:
                case Key.RightShift:
                case Key.LeftAlt:
                case Key.RightAlt:
                case Key.LWin:
                case Key.RWin:
                case Key.System:
                case Key.CapsLock:
                case Key.NumLock:
                case Key.Scroll:
                case Key.ImeProcessed:
                case Key.DeadCharProcessed:
                    return false;
                default:
                    return true;
            }
        }
    }
}
