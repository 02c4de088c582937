/*
 * Sorts previews by source location, then by source name, both ordinal and ignoring case, for
 * typed and untyped sort calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DataApp.Shared.Engine.Exchange.Model
{
    /// <summary>Orders previews by source location, then source name (ignoring case).</summary>
    public class FileCleanPreviewComparer : IComparer<FileCleanPreview>, IComparer
    {
        public Int32 Compare(FileCleanPreview x, FileCleanPreview y)
        {
            // String.Compare puts null before any string, so a null preview or location sorts
            // first.
            Int32 result = String.Compare(x?.SourceLocation, y?.SourceLocation, StringComparison.OrdinalIgnoreCase);
            return result != 0 ? result : String.Compare(x?.SourceName, y?.SourceName, StringComparison.OrdinalIgnoreCase);
        }

        Int32 IComparer.Compare(Object x, Object y)
        {
            // An object that is not a preview compares as null.
            return Compare(x as FileCleanPreview, y as FileCleanPreview);
        }
    }
}
