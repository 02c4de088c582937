using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.WPFGUI.EditorCleanerGroup;
using DataApp.Shared.WPFGUI.Model;
using DataApp.Shared.WPFGUI.Model.Helper;
using DataApp.Shared.WPFGUI.Shared.Interface;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.WPFGUI.WindowViewModel.Main.Panel;
using WelmeLio.Core.MVVM.ViewModel;
using System;

namespace DataStream.WPFGUI.WindowViewModel.Main.Helper;

/// <summary>
/// Extension helpers that find, close or save to open pages in the editor page collection.
/// </summary>
public static class OpenPageHelper
{
    #region Check Open Page

    /// <summary>
    /// Find First Open Page of Type.
    /// </summary>
    /// <typeparam name="T">Type Model</typeparam>
    /// <returns>-1 if not opened else the Index</returns>
    public static int FindFirstType<T>(this BoundCollection<IStreamPage> documentPages) where T : class, IStreamPage
    {
        for (int i = 0; i < documentPages.Count; i++)
        {
            if (documentPages[i] as T != null)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Find First Open Page with Matching File Name.
    /// </summary>
    /// <typeparam name="T">Type Model</typeparam>
    /// <param name="fileName">File Name to match</param>
    /// <returns>-1 if not opened else the Index</returns>
    public static int IndexOfFileName<T>(this BoundCollection<IStreamPage> documentPages, string fileName) 
        where T : class, IStreamPage
    {
        if (string.IsNullOrEmpty(fileName))
            return -1;

        for (int i = 0; i < documentPages.Count; i++)
        {
            // File names are compared ignoring case, so differently cased paths count as the same
            // file.
            if (documentPages[i] as T is IStreamPage page && string.Equals(fileName, page.FileName, StringComparison.OrdinalIgnoreCase))
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Close Pages with Matching File Name.
    /// </summary>
    /// <typeparam name="T">Type Model</typeparam>
    /// <param name="fileName">File Name to match</param>
    /// <param name="checkRemove">File to check before closing. Null remove in all cases (unconditional).</param>
    /// <returns>-1 if not opened else the number closed</returns>
    public static int CloseAllFileName<T>(this BoundCollection<IStreamPage> documentPages, string fileName, 
        Func<T, bool> checkRemove) where T : class, IStreamPage
    {
        // Returns -1 for an empty name, while a name with no open page returns 0.
        if (string.IsNullOrEmpty(fileName))
            return -1;

        int closeCount = 0;
        int i = 0;
        while (i < documentPages.Count)
        {
            bool remove = false;
            if (documentPages[i] as T is T documentPage
                && string.Equals(fileName, documentPage.FileName, StringComparison.OrdinalIgnoreCase))
            {
                // A null check closes every page with the matching name.
                remove = checkRemove == null || checkRemove(documentPage);
            }

            // The index only advances when nothing was removed, because RemoveAt shifts the next
            // page into slot i.
            if (remove)
            {
                documentPages.RemoveAt(i);
                closeCount++;
            }
            else
            {
                i++;
            }
        }

        return closeCount;
    }
    #endregion //Check Open Page

    #region Open EditorJob

    /// <summary>
    /// Find Open Page with matching Cleaner.
    /// </summary>
    /// <param name="cleanerReference">Data Cleaner Reference to match</param>
    /// <returns>-1 if not opened else the Index</returns>
    public static int IndexOfCleanerReference(this BoundCollection<IStreamPage> documentPages, CleanerReference cleanerReference)
    {
        if (cleanerReference is null)
        {
            return -1;
        }

        for (int i = 0; i < documentPages.Count; i++)
        {
            if (documentPages[i] as EditorCleanerModel is EditorCleanerModel editor && 
                editor.CleanerHandle.Matches(cleanerReference))
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Returns the first open job page whose rules hold the cleaner of this page, or null.
    /// </summary>
    public static EditorJobModel FindCleanerJobPage(this BoundCollection<IStreamPage> documentPages, OpenCleanerCollection openCleaners,
        EditorCleanerModel cleanerPage)
    {
        if (cleanerPage is null)
        {
            return null;
        }

        for (int i = 0; i < documentPages.Count; i++)
        {
            if (documentPages[i] as EditorJobModel is EditorJobModel editor &&
                OpenCleanerHelper.IsContainingJob(openCleaners, editor.JobRules, cleanerPage.DataCleaner))
                return editor;
        }
        return null;
    }

    public static EditorJobModel FindCleanerJobPage(this BoundCollection<IStreamPage> documentPages, OpenCleanerCollection openCleaners,
        DataCleanRules dataCleaner)
    {
        if (dataCleaner is null)
        {
            return null;
        }

        for (int i = 0; i < documentPages.Count; i++)
        {
            if (documentPages[i] as EditorJobModel is EditorJobModel editor &&
                OpenCleanerHelper.IsContainingJob(openCleaners, editor.JobRules, dataCleaner))
                return editor;
        }
        return null;
    }

    public static EditorJobModel SaveCleanerToJobPage(this BoundCollection<IStreamPage> documentPages, OpenCleanerCollection openCleaners,
        DataCleanRules dataCleaner)
    {
        if (dataCleaner is null)
        {
            return null;
        }

        for (int i = 0; i < documentPages.Count; i++)
        {
            // Stops at the first job page that takes the save; later pages holding the same
            // cleaner are not updated.
            if (documentPages[i] as EditorJobModel is EditorJobModel editor &&
                OpenCleanerHelper.SaveToContainingJob(openCleaners, editor.JobRules, dataCleaner))
                return editor;
        }
        return null;
    }
    #endregion //Open EditorJob
}
