/*
 * Highlights cells whose text matches a quick-filter string. Setting Filter splits the string on
 * spaces into terms. Each term without an asterisk is passed through MakeOpenWildcard, diacritics
 * are removed from every term, and the list is cached. Apply then strips diacritics from each
 * simple cell's text, compares it against the cached terms, and paints matching cells with the
 * highlight colour or its muted form.
 */
using System;
using System.Collections.Generic;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using DataApp.Shared.WPFGUI.Services;
using DataEdit.Engine.FilterFrame.Compiled.Interface;
using WelmeLio.Core.Text.Common;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Effects
{
    using System;

    public class QuickFilterHighlightEffect : ICellPresentEffect
    {
        private readonly GridSchemeHighlight _gridSchemeHighlight;
        private bool _muted;
        private List<string> _filterList;
        private bool _invert;
        private string _strFilter = string.Empty;

        public QuickFilterHighlightEffect()
        {
            _gridSchemeHighlight = (ZoneManager.ZoneApplication.Current.Services.Locate<IAppVisualService>() as DataEditAppVisualService)?.SchemeHighlight ?? GridSchemeHighlight.CreateSchema();
        }

        public string Filter
        {
            get => _strFilter;
            set
            {
                // Null becomes empty. A value that differs from the current one only by case is
                // ignored, so the cached terms are kept.
                value = string.IsNullOrEmpty(value) ? string.Empty : value;
                if (string.Compare(value, _strFilter, StringComparison.CurrentCultureIgnoreCase) == 0)
                    return;
                _strFilter = value;
                _filterList = _CheckFilter(_strFilter);
            }
        }

        public bool Invert
        {
            get => _invert;
            set => _invert = value;
        }

        public bool Muted
        {
            get => _muted;
            set => _muted = value;
        }

        public void Apply(ICellPresenter cellPresenter)
        {
            if (cellPresenter is not CellPresenterCellSimple cpch)
                return;
            // An empty filter means no highlighting. This check also stops _filterList, which is
            // built only when a filter is set, from being read while it is still null.
            if (String.IsNullOrEmpty(_strFilter))
                return;
            if (String.IsNullOrEmpty(cpch.CellText))
                return;
            if (_IsAnyMatch(cpch.CellText))
                cpch.BackgroundColor = _muted ? _gridSchemeHighlight.HighlightColorMuted : _gridSchemeHighlight.HighlightColor;
        }

        private List<string> _CheckFilter(string filter)
        {
            List<string> rt = new List<string>();
            // Example: "ab c*d" gives two terms. "ab" has no asterisk and goes through
            // MakeOpenWildcard, while "c*d" is kept as written. A filter of spaces only yields an
            // empty list.
            foreach (var fi in filter.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries))
            {
                string local;
                if (!fi.Contains("*"))
                {
                    local = fi.MakeOpenWildcard();
                }
                else
                {
                    local = fi;
                }

                rt.Add(local.RemoveDiacritics());
            }

            return rt;
        }

        private bool _IsAnyMatch(string value)
        {
            // With no terms, no cell is highlighted, even when Invert is set.
            if (_filterList.Count == 0)
                return false;

            value = value.RemoveDiacritics();
            foreach (var fi in _filterList)
            {
                // The first matching term decides the result. With Invert set, a match turns into
                // no highlight, and a cell that matches no term is highlighted.
                if (value.IsWildcardMatch(fi, true))
                    return !_invert;
            }

            return _invert;
        }
    }
}
