/*
 * Holds a view index fixed at construction and exposed read-only; the class does not derive from
 * EventArgs.
 */
using System;

namespace DataEdit.WPFGUI.ViewWindow.Main.Events
{
    public class ViewChangeEventArgs
    {
        private readonly int _index;

        public ViewChangeEventArgs(int index)
        {
            _index = index;
        }

        public int Index => _index;
    }
}
