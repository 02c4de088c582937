/*
 * Extension methods that search and prune the main window's list of open pages. Matching is by
 * page type, by file name (ordinal, ignoring case), or by cleaner. The cleaner checks are
 * delegated to OpenCleanerHelper, with the cache of open cleaners passed in. Index lookups return
 * -1 when nothing matches, and the job-page lookups return null.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.WPFGUI.EditorCleanerGroup;
using DataApp.Shared.WPFGUI.Model;
using DataApp.Shared.WPFGUI.Shared.Interface;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.WPFGUI.WindowView.Main.Panels;
using WelmeLio.Core.MVVM.ViewModel;
using System;

namespace DataStream.WPFGUI.WindowView.Main.Helper
{
    public static class OpenPageHelper
    {
        /// <summary>
        /// Returns the position of the first page that is a T; pages of other types are skipped.
        /// </summary>
        public static int FindFirstType<T>(this BoundCollection<IStreamPage> documentPages) where T : class, IStreamPage
        {
            for (int i = 0; i < documentPages.Count; i++)
            {
                var current = documentPages[i] as T;
                if (current != null)
                {
                    return i;
                }
            }
            return -1;
        }

        public static int IndexOfFileName<T>(this BoundCollection<IStreamPage> documentPages, string fileName) where T : class, IStreamPage
        {
            // A null or empty name never matches any page, even a page whose FileName is also
            // empty.
            if (string.IsNullOrEmpty(fileName))
            {
                return -1;
            }

            for (int i = 0; i < documentPages.Count; i++)
            {
                var current = documentPages[i] as T;
                if (current != null && string.Equals(fileName, current.FileName, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Removes every page of type T whose FileName matches. When checkRemove is given, it can
        /// veto each removal. The method returns how many pages were closed, or -1 for a null or
        /// empty name.
        /// </summary>
        public static int CloseAllFileName<T>(this BoundCollection<IStreamPage> documentPages, string fileName, Func<T, bool> checkRemove) where T : class, IStreamPage
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return -1;
            }

            int index = 0;
            int closed = 0;
            // The index moves forward only when the current page is kept, because RemoveAt shifts
            // the later pages down by one. Example for pages [A, A, B] and name A: at index 0, A
            // is removed; at index 0 again, A is removed; at index 0, B is kept and the index
            // becomes 1. The loop ends and 2 is returned.
            while (index < documentPages.Count)
            {
                var current = documentPages[index] as T;
                bool canClose = false;

                if (current != null && string.Equals(fileName, current.FileName, StringComparison.OrdinalIgnoreCase))
                {
                    // A null checkRemove means every page whose name matches is closed.
                    canClose = checkRemove == null ? true : checkRemove(current);
                }

                if (canClose)
                {
                    documentPages.RemoveAt(index);
                    closed++;
                }
                else
                {
                    index++;
                }
            }
            return closed;
        }

        public static int IndexOfCleanerReference(this BoundCollection<IStreamPage> documentPages, CleanerReference cleanerReference)
        {
            if (cleanerReference == null)
            {
                return -1;
            }

            for (int i = 0; i < documentPages.Count; i++)
            {
                var current = documentPages[i] as EditorCleanerModel;
                // Only cleaner editor pages are compared. OpenCleanerHelper.Matches decides
                // whether the page's CleanerHandle refers to the given reference.
                if (current != null && OpenCleanerHelper.Matches(current.CleanerHandle, cleanerReference))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the first job page whose JobRules contain the cleaner edited on the given page,
        /// or null when none do or the page is null.
        /// </summary>
        public static EditorJobModel FindCleanerJobPage(this BoundCollection<IStreamPage> documentPages, OpenCleanerCache openCleaners, EditorCleanerModel cleanerPage)
        {
            if (cleanerPage == null)
            {
                return null;
            }

            for (int i = 0; i < documentPages.Count; i++)
            {
                var current = documentPages[i] as EditorJobModel;
                if (current != null && OpenCleanerHelper.IsContainingJob(openCleaners, current.JobRules, cleanerPage.DataCleaner))
                {
                    return current;
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as the overload above, but it starts from the cleaner rules themselves
        /// instead of from an editor page.
        /// </summary>
        public static EditorJobModel FindCleanerJobPage(this BoundCollection<IStreamPage> documentPages, OpenCleanerCache openCleaners, DataCleanRules dataCleaner)
        {
            if (dataCleaner == null)
            {
                return null;
            }

            for (int i = 0; i < documentPages.Count; i++)
            {
                var current = documentPages[i] as EditorJobModel;
                if (current != null && OpenCleanerHelper.IsContainingJob(openCleaners, current.JobRules, dataCleaner))
                {
                    return current;
                }
            }
            return null;
        }

        /// <summary>
        /// Saves the cleaner into the first job page for which SaveToContainingJob returns true,
        /// and returns that page. Later pages are not tried, and null means no page accepted the
        /// cleaner.
        /// </summary>
        public static EditorJobModel SaveCleanerToJobPage(this BoundCollection<IStreamPage> documentPages, OpenCleanerCache openCleaners, DataCleanRules dataCleaner)
        {
            if (dataCleaner == null)
            {
                return null;
            }

            for (int i = 0; i < documentPages.Count; i++)
            {
                var current = documentPages[i] as EditorJobModel;
                if (current != null && OpenCleanerHelper.SaveToContainingJob(openCleaners, current.JobRules, dataCleaner))
                {
                    return current;
                }
            }
            return null;
        }
    }
}
