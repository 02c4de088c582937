using System;
using System.Windows.Input;

namespace DataApp.Shared.WPFGUI.Command.Model
{
    /// <summary>
    /// A routed UI command declared by name first, then the text shown for it.
    /// </summary>
    public class RoutedUICommandEx : RoutedUICommand
    {
        public RoutedUICommandEx(string name, string text, Type ownerType)
            : base(text, name, ownerType)
        {
        }

        public RoutedUICommandEx(string name, string text, Type ownerType, InputGestureCollection inputGestures)
            : base(text, name, ownerType, inputGestures)
        {
        }
    }
}
