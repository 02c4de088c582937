/*
 * Moves keyboard focus into a subtree by walking its UserControl descendants. Every one that
 * implements IFocusableElement is told to update its own focus; only when none does is focus sent
 * to the first focusable element inside a visible control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WelmeLio.Core.WPFGUI.Extensions.Interface;
using WelmeLio.Core.WPFGUI.Extensions;

namespace DataEdit.WPFGUI.Helper
{
    internal static class FocusHelper
    {
        internal static void FindAndFocusChild(DependencyObject sender)
        {
            int cnt = 0;
            UserControl firstVisible = null;
            foreach (UserControl fpu in sender.FindVisualChildren<UserControl>())
            {
                if (fpu is IFocusableElement fe)
                {
                    fe.UpdateFocus();
                    cnt++;
                }
                // Overwritten on each visible match, so it ends as the last visible control
                // enumerated, not the first.
                if(fpu.Visibility == Visibility.Visible)
                    firstVisible = fpu;
            }

            if (cnt==0 && firstVisible is not null)
            {
                firstVisible.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            }
        }
    }
}
