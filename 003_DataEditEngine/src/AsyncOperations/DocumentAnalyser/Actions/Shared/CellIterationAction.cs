/*
 * Base for analysis actions that holds the cell iterator they walk; subclasses reach it through
 * Iterator.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataEdit.Engine.AsyncOperations.DocumentAnalyser.Actions.Shared
{
    public abstract class CellIterationAction
    {
        private readonly ICellIterator _cellIterator;


        public CellIterationAction(ICellIterator cellIterator)
        {
            _cellIterator = cellIterator;
        }


        protected ICellIterator Iterator => _cellIterator;
    }
}
