/*
 * Maps a presenter's selection bounds onto its document's data view to get column IDs and names. A
 * null presenter gives an empty or false result in every method, and FirstSelectedColumnID returns
 * null. The selected range runs from the left column to the right column inclusive, so Left 2 and
 * Right 4 cover columns 2, 3 and 4.
 */
using DataEdit.Engine.Actions.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using System.Collections.Generic;

namespace DataEdit.Engine.Helper;

public static class PresenterHelper
{

    public static uint? FirstSelectedColumnID(this IDataPresenter presenter)
    {
        if (presenter == null)
        {
            return null;
        }
        var view = presenter.DocumentView.DataView;
        if (view.Columns.Count > 0)
        {
            // If the left column index lies outside the view, the first column's ID is returned
            // instead. The result is null only when the view has no columns.
            int colIndex = presenter.Selection.Bounds.LeftColumn;
            if (view.Columns.IsIndexInRange(colIndex) == true)
            {
                return view.Columns[colIndex].ID;
            }
            return view.Columns[0].ID;
        }
        return null;
    }

    public static HashSet<uint> SelectedColumnsIDs(this IDataPresenter presenter)
    {
        // A set, so a repeated ID is stored once; the names list below keeps order and duplicates.
        var idSet = new HashSet<uint>();
        if (presenter == null)
        {
            return idSet;
        }
        var view = presenter.DocumentView.DataView;
        for (int i = presenter.Selection.Bounds.LeftColumn; i <= presenter.Selection.Bounds.RightColumn; i++)
        {
            idSet.Add(view.Columns[i].ID);
        }
        return idSet;
    }

    public static List<string> SelectedColumnsNames(this IDataPresenter presenter)
    {
        var nameList = new List<string>();
        if (presenter == null)
        {
            return nameList;
        }
        var view = presenter.DocumentView.DataView;
        for (int i = presenter.Selection.Bounds.LeftColumn; i <= presenter.Selection.Bounds.RightColumn; i++)
        {
            nameList.Add(view.Columns[i].Name);
        }
        return nameList;
    }


    public static bool HaveSelectedColumns(this IDataPresenter presenter)
    {
        if (presenter == null)
        {
            return false;
        }
        // A selection counts only when its bounds have a positive width.
        return presenter.Selection.Bounds.Width > 0;
    }

    public static bool HaveAvailableColumns(this IDataPresenter presenter)
    {
        if (presenter == null)
        {
            return false;
        }
        return true;
    }

}
