/*
 * Counts the cells from a supplied iterator that satisfy a supplied predicate, polling the running
 * callback at each step. It returns null when the run is stopped, even if the stop comes after the
 * last cell. A returned zero therefore means a completed run with no matches.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Actions.Shared;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Interface;
using System;

namespace DataEdit.Engine.AsyncOperations.DocumentAnalyser.Actions
{
    public class CountMatchesAction : CellIterationAction, IAnalysisAction<long?>
    {
        private readonly Func<ICell, bool> _funcIsCellMatch;


        public CountMatchesAction(ICellIterator cellIterator, Func<ICell, bool> funcIsCellMatch)
            : base(cellIterator)
        {
            _funcIsCellMatch = funcIsCellMatch;
        }


        public long? Execute(Func<bool> funcRunning)
        {
            long intCount = 0L;

            // Analyse
            Iterator.MoveFirst();
            while (funcRunning() && Iterator.IsValid())
            {
                if (_funcIsCellMatch(Iterator.Position))
                {
                    intCount++;
                }

                // Next
                Iterator.MoveNext();
            }

            // Complete
            if (!funcRunning())
            {
                return null;
            }
            return intCount;
        }
    }
}
