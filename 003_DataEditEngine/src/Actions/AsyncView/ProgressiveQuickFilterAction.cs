/*
 * Tests rows against space-separated quick-filter text. Initialise turns the text into
 * diacritic-free wildcard terms. Each row test then strips diacritics from every cell value in
 * Source column order and compares it without case against those terms. In match-all mode every
 * term must match some cell, and different terms may match different cells. Otherwise one term
 * matching one cell is enough. Invert swaps the pass and fail results, but an empty term list
 * passes every row whatever Invert says.
 */
using DataEdit.Engine.Actions.AsyncView.Shared;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataEdit.Engine.Actions.AsyncView;

/// <summary>
/// Progressively (and asynchronously) filter the supplied source of row into the CandidateList of a monitor action.
/// </summary>
public class ProgressiveQuickFilterAction : ProgressiveLoadAction<ProgressiveQuickFilterParams,ProgressiveLoadResult>
{
    /// <summary>
    /// Holds the indices of the terms found so far in the row being tested; it is cleared at the
    /// start of each match-all test and reused, so no set is allocated per row.
    /// </summary>
    private readonly HashSet<int>       _matchSet = new HashSet<int>();
    private List<string>        _filterList;
    private bool                _matchAll = true;
    private bool                _invert;

    public override void Initialise(Monitor<ProgressiveQuickFilterParams, ProgressiveLoadResult> monitor)
    {
        base.Initialise(monitor);

        _filterList = _CheckFilter(monitor.Parameter.Filter);
        _matchAll   = monitor.Parameter.MatchAll;
        _invert     = monitor.Parameter.Invert;
    }

    protected override bool IsRowMatch(Row rowFilter, int rowIndex)
    {
        if (_matchAll)
        {
            return _IsRowMatch_All(rowFilter);
        }
        else
        {
            return _IsRowMatch_Any(rowFilter);
        }
    }

    protected override ProgressiveLoadResult CreateResult()
    {
        return new ProgressiveLoadResult();
    }

    /// <summary>
    /// A null or empty filter gives an empty list. RemoveEmptyEntries drops the empty pieces left
    /// by repeated spaces, so "ab  cd" yields two terms, not three.
    /// </summary>
    private List<string> _CheckFilter(string filter)
    {
        List<string>    filterList = new List<string>();

        if (!string.IsNullOrEmpty(filter))
        {
            string  strSearch;

            foreach (string strFilter in filter.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Terms with no '*' go through MakeOpenWildcard, while terms that already contain
                // '*' are kept as typed.
                if (!strFilter.Contains("*"))
                {
                    strSearch = strFilter.MakeOpenWildcard();
                }
                else
                {
                    strSearch = strFilter;
                }
                filterList.Add(DiacriticsHelper.RemoveDiacritics(strSearch));
            }
        }

        return filterList;
    }

    private bool _IsRowMatch_Any(Row rowFilter)
    {
        // With no terms there is nothing to test, so the row passes here before Invert is applied.
        if (_filterList.Count == 0)
        {
            return true;
        }

        string  strValue;

        foreach (Column column in Source.Columns)
        {
            strValue = rowFilter[column];
            strValue = DiacriticsHelper.RemoveDiacritics(strValue);

            foreach (string strFilter in _filterList)
            {
                if (strValue.IsWildcardMatch(strFilter, caseInsensitive: true))
                {
                    // The first hit decides the row, so the remaining cells and terms are skipped.
                    return !_invert;
                }
            }
        }

        return _invert;
    }

    private bool _IsRowMatch_All(Row rowFilter)
    {
        if (_filterList.Count == 0)
        {
            return true;
        }

        // Clearing here stops matches from the previous row counting towards this one.
        _matchSet.Clear();

        string  strValue;

        foreach (Column column in Source.Columns)
        {
            strValue = rowFilter[column];
            strValue = DiacriticsHelper.RemoveDiacritics(strValue);

            for (int f = 0; f < _filterList.Count; f++)
            {
                if (strValue.IsWildcardMatch(_filterList[f], caseInsensitive: true))
                {
                    _matchSet.Add(f);
                }
            }
            // Checked after each column so the loop ends as soon as every term is covered. For
            // terms "ab" and "cd", a first cell matching "ab" gives {0}, and a second matching
            // "cd" gives {0,1}. Count 2 equals 2, so the row matches.
            if (_matchSet.Count == _filterList.Count)
            {
                return !_invert;
            }
        }

        return _invert;
    }
}
