/*
 * Holds one wildcard expression and the weighting that orders it among other patterns. The
 * weighting grows with the share of '*' and '.' characters in the expression. It turns negative
 * while the pattern belongs to a reject collection. CompareTo sorts by the weighting, and Accept
 * follows the owning collection.
 */
using System;

using WelmeLio.Core.Text.Extensions;

namespace DataEdit.Engine.DataLocation.LocationFilter
{
    public class FilterWildcard : ICloneable, IComparable
    {
        private readonly string         _strExpression;
        private int                     _nWeighting;
        private FilterCollection        _fcOwner;

        public FilterWildcard(string strExpression)
        {
            _strExpression  = strExpression;
            UpdateWeighting();
        }

        #region Implementation of ICloneable

        public object Clone()
        {
            // The copy has no owner but keeps the source's weighting, sign included, so it sorts
            // where the source did.
            return new FilterWildcard(_strExpression) { _nWeighting = _nWeighting };
        }

        #endregion

        public string Expression
        {
            get 
            {
                return _strExpression;
            }
        }

        public bool Accept
        {
            get
            { 
                // A pattern outside any collection counts as an accept pattern.
                return _fcOwner == null || _fcOwner._Accept == true; 
            }
        }

        public bool IsMatch(string strFileName)
        {
            return strFileName.IsWildcardMatch(_strExpression, true);
        }

        #region Implementation of IComparable

        public int CompareTo(object obj)
        {
            FilterWildcard fwTest = (FilterWildcard)obj;

            int nResult = _nWeighting.CompareTo(fwTest._nWeighting);

            if (nResult == 0)
            {
                nResult = string.CompareOrdinal(_strExpression, fwTest.Expression);
            }

            return nResult;
        }

        #endregion

        internal FilterCollection _Owner
        {
            get
            { 
                return _fcOwner; 
            }
            set
            {
                // A new owner clears the weighting so that UpdateWeighting recomputes it with the
                // new accept flag. Assigning the same owner again keeps the current value.
                if (_fcOwner != value)
                {
                    _nWeighting = 0;
                }

                _fcOwner = value;
                UpdateWeighting();
            }
        }

        private void UpdateWeighting()
        {
            // Zero means not yet computed. A pattern whose weighting truncates to 0, such as
            // "abc", is recomputed each time and stays 0 whichever list owns it.
            if( _nWeighting == 0 )
            {
                char[]  achPattern = _strExpression.ToCharArray();
                int     nWildcards = 0;
                int     nDots      = 0;

                for (int nLoop = 0; nLoop < achPattern.Length; nLoop++)
                {
                    if (achPattern[nLoop] == '*')
                        nWildcards++;

                    if (achPattern[nLoop] == '.')
                        nDots++;
                }

                // For "*.txt": 1/5 × 100 = 20, plus 1/5 × 10 = 2, giving 22. The cast to int drops
                // any fraction.
                _nWeighting = (int)((((float)nWildcards / (float)achPattern.Length) * 100d) + (((float)nDots / (float)achPattern.Length) *10d));

                if (this.Accept == false)
                {
                    _nWeighting *= -1;
                }
            }
        }


        private void NotifyCollection()
        {
            if (_fcOwner != null)
            {
                _fcOwner.OnItemChanged(this);
            }
        }
    }
}
