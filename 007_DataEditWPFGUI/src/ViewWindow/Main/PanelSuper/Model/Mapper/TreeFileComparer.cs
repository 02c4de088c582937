/*
 * Orders store tree entries for display. Any StoreTreeDirectory sorts before any other entry, and
 * two entries of the same kind are ordered by Name using a case-insensitive comparison in the
 * current culture.
 */
using System;
using System.Collections.Generic;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model.Mapper
{
    public class TreeFileComparer : IComparer<StoreTreeFile>
    {
        #region Interface Implements
        // Directories sort before files, otherwise compares by Name ignoring case.
        public int Compare(StoreTreeFile x, StoreTreeFile y)
        {
            if (x is not StoreTreeDirectory dirX)
            {
                if (y is not StoreTreeDirectory dirY)
                {
                    return string.Compare(x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase);
                }
                else
                {
                    // x is a file and y a directory, so x sorts after y; for example file "a.txt"
                    // against folder "z" gives 1 despite the names.
                    return 1;
                };
            }
            else
            {
                if (y is not StoreTreeDirectory dirY)
                {
                    // The mirror case: a directory x sorts before a file y whatever their names.
                    return -1;
                }
                else
                {
                    return string.Compare(x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase);
                };
            };
        }
        #endregion
    }
}
