/*
 * Resolves template tokens by name from the row dictionary set through Row, which
 * ObjectFactory.UpdateTokenSource replaces before each resolution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.Text.Serialisation.Scripting.Interfaces;

namespace DataEdit.Engine.DataEnhancement.Helper
{
    public class TokenResolverColumn : ITokenResolver
    {
        #region Private Fields

        private IDictionary<string, string> _currentRow;

        #endregion

        #region Construction

        public TokenResolverColumn()
        {
        }

        #endregion

        #region Internal Properties

        internal IDictionary<string, string> Row
        {
            get => _currentRow;
            set => _currentRow = value;
        }

        #endregion

        #region ITokenResolver Members

        public object ResolveTokenValue(string strName)
        {
            // A name not in the row gives null; matching follows the dictionary's own key
            // comparer.
            if (_currentRow.TryGetValue(strName, out string tRet))
            {
                return tRet;
            }

            return null;
        }

        /// <summary>
        /// A null row gives no names, and a null filter returns every key.
        /// </summary>
        public IEnumerable<string> ListTokenNames(Predicate<string> predicateFilter)
        {
            if (_currentRow == null)
            {
                return Enumerable.Empty<string>();
            }

            return _currentRow.Keys.Where((name) => (predicateFilter == null) || predicateFilter(name));
        }

        #endregion
    }
}
