/*
 * Generic base that holds its own clone of an index definition. It also holds a ColumnKeyToGUID
 * set up from the definition's four normalization flags. Subclasses read the definition through
 * Definition and build row keys with KeyConstructor.
 */
using DataApp.Shared.Engine.Exchange.Stage;
using DataTools.Engine.Helper;
using System;

namespace DataTools.Engine.Index
{
    public class IndexConstructor<TDef>
        where TDef : IndexDefinition
    {
        private readonly TDef _indexDefinition;
        private readonly ColumnKeyToGUID _keyConstructor;

        internal IndexConstructor(TDef indexDefinition)
        {
            // The flags below are read from the passed definition, not from this clone.
            _indexDefinition = indexDefinition.Clone() as TDef; 
            _keyConstructor = new ColumnKeyToGUID()
            {
                IgnoreCase = indexDefinition.IgnoreCase,
                IgnoreWhiteSpace = indexDefinition.IgnoreWhiteSpace,
                IgnorePunctuation = indexDefinition.IgnorePunctuation,
                IgnoreDiacritics = indexDefinition.IgnoreDiacritics
            };
        }

        protected TDef Definition => _indexDefinition;
        public ColumnKeyToGUID KeyConstructor => _keyConstructor;
    }
}
