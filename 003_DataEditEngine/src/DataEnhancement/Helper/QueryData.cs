/*
 * Carries one source row from the orchestrator to a fetch task: its absolute index, the ID used to
 * write results back, whether it is to be skipped, and the token values read from its cells.
 */
using System.Collections.Generic;

namespace DataEdit.Engine.DataEnhancement.Helper
{
    internal class QueryData
    {
        public int RowIndex
        {
            get
            {
                return _rowIndex;
            }
            set
            {
                _rowIndex = value;
            }
        }

        public ulong RowID
        {
            get
            {
                return _rowID;
            }
            set
            {
                _rowID = value;
            }
        }

        public bool SkipRow
        {
            get
            {
                return _skipRow;
            }
            set
            {
                _skipRow = value;
            }
        }

        public Dictionary<string, string> QueryValues
        {
            get
            {
                return _queryValues;
            }
        }

        private int _rowIndex;
        private ulong _rowID;
        private bool _skipRow;
        /// <summary>
        /// Keyed by template token and refilled in place for each row. A task reuses one instance
        /// for all its rows, and the values are cleared when a row is skipped.
        /// </summary>
        private readonly Dictionary<string, string> _queryValues = new Dictionary<string, string>();

    }
}
