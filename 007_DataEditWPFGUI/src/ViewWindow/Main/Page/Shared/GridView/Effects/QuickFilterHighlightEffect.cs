/*
 * Presentation effect that colours text cells whose displayed text matches a quick-filter string.
 * Setting Filter splits the string on spaces into wildcard terms with diacritics removed and
 * caches them. Apply then tests each non-empty cell text against those terms. Invert flips the
 * outcome, so non-matching cells are the ones highlighted, and Muted picks the muted highlight
 * colour. The highlight scheme is resolved once, when the effect is constructed.
 */
using System;
using System.Collections.Generic;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.WPFGUI.Extensions;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Helper;

using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using DataApp.Shared.WPFGUI.Services;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Constant;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Effects
{
    public class QuickFilterHighlightEffect : ICellPresentEffect
    {
        #region Members

        private readonly GridSchemeHighlight _gridSchemeHighlight;

        private bool _muted;

        /// <summary>
        /// This is null until Filter is first set to a non-empty string. That is safe because Apply
        /// returns early while _strFilter is empty, so _IsAnyMatch never sees the null list.
        /// </summary>
        private List<string> _filterList = null!;

        private bool _invert;

        private string _strFilter = string.Empty;

        #endregion

        #region Constructors

        public QuickFilterHighlightEffect()
        {
            _gridSchemeHighlight = (ApplicationInstance.Current.Services
                .Locate<WelmeLio.ApplicationCore.WPF.Interfaces.IAppVisualService>() as DataEditAppVisualService)?.SchemeHighlight
                    ?? GridSchemeHighlight.CreateSchema();
        }

        #endregion

        #region Properties

        public string Filter
        {
            get => _strFilter;

            set
            {
                // A null value is stored as an empty string, which turns highlighting off.
                value = string.IsNullOrEmpty(value) ? string.Empty : value;
                // The comparison ignores case, so changing "Abc" to "abc" does not rebuild the
                // term list and keeps the earlier casing in _strFilter.
                if (string.Compare(value, _strFilter, StringComparison.CurrentCultureIgnoreCase) != 0)
                {
                    _strFilter = value;
                    _filterList = _CheckFilter(_strFilter);
                }
            }
        }

        public bool Invert
        {
            get => _invert;

            // When true, cells that match no term are highlighted and cells that match a term are
            // not.
            set
            {
                _invert = value;
            }
        }

        public bool Muted
        {
            get => _muted;

            set
            {
                _muted = value;
            }
        }

        #endregion

        #region Implement ICellPresentEffect

        public void Apply(
            ICellPresenter cellPresenter)
        {
            if (cellPresenter is not CellPresenterCellText cellText)
            {
                return;
            }

            // An empty filter disables the effect entirely, even when Invert is set.
            if (string.IsNullOrEmpty(_strFilter))
            {
                return;
            }

            // Empty cells are never highlighted, so with Invert set, blank cells still stay
            // uncoloured.
            if (string.IsNullOrEmpty(cellText.CellText))
            {
                return;
            }

            if (_IsAnyMatch(cellText.CellText))
            {
                cellText.BackgroundColor = _muted ? _gridSchemeHighlight.HighlightColorMuted : _gridSchemeHighlight.HighlightColor;
            }
        }

        #endregion

        #region Support Functions

        /// <summary>
        /// Builds the match terms. Terms containing '*' are kept as typed; all others pass through
        /// MakeOpenWildcard. Example: "ab  c*d" becomes the terms "ab" and "c*d", and only "ab" is
        /// passed through MakeOpenWildcard. A filter made only of spaces produces an empty list.
        /// </summary>
        private List<string> _CheckFilter(
            string filter)
        {
            var filterList = new List<string>();

            var filterExpressionArray = filter.Split(
                [' '],
                StringSplitOptions.RemoveEmptyEntries);

            foreach (var item in filterExpressionArray)
            {
                string tmpValue;

                // If no multipy wildcard use both sides
                if (!item.Contains("*"))
                {
                    tmpValue = item.MakeOpenWildcard();
                }
                else
                {
                    tmpValue = item;
                }

                // Add value without diacritics
                filterList.Add(DiacriticsHelper.RemoveDiacritics(
                    tmpValue));
            }

            return filterList;
        }

        private bool _IsAnyMatch(
            string value)
        {
            // With no terms, for example when the filter was "   ", the result is false whether or
            // not Invert is set.
            if (_filterList.Count == 0)
            {
                return false;
            }

            // Remove diacritics
            value = DiacriticsHelper.RemoveDiacritics(value);

            foreach (var item in _filterList)
            {
                if (value.IsWildcardMatch(
                        item,
                        true))
                {
                    // The first matching term decides the result. Example: with Invert set, a
                    // match returns false, so the cell is left uncoloured.
                    return !_invert;
                }
            }

            return _invert;
        }

        #endregion
    }
}
