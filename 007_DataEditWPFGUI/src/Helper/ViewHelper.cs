using DataEdit.Engine.Document.DocumentView;
using DataEdit.Engine.Document.Interface;
using DataEdit.Engine.FilterFrame.Filters;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;

namespace DataEdit.WPFGUI.Helper
    {
    public static class ViewHelper
        {
        /// <summary>Queries if a given is find match.</summary>
        /// <param name="gridViewFind">Document to find.</param>
        /// <param name="documentSource">Source for the document.</param>
        /// <param name="filter">Filter to match.</param>
        /// <returns>True if find match, false if not.</returns>
        public static bool IsFilterMatch(this IDocumentView gridViewFind, IDataView documentSource, Filter_Root filter)
            {
            var viewFilter = gridViewFind as ViewFilterModel;
            if (viewFilter != null)
                {
                IDataView tableSrc = viewFilter.SourceView;
                // The main document view counts as no source, so a main view on either side
                // compares equal to no source.
                tableSrc = tableSrc is DocumentViewMain ? null : tableSrc;
                documentSource = documentSource is DocumentViewMain ? null : documentSource;
                // Only filter views can match; filters must agree on both source and filter.
                return Equals(tableSrc, documentSource) && viewFilter.Filter.Equals(filter);
                }
            return false;
            }
        }
    }
