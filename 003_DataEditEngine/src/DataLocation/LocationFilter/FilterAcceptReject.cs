/*
 * Decides whether a file name passes two lists of wildcard patterns, one to accept and one to
 * reject. Both lists are merged into one sorted list, which is rebuilt only when either
 * collection's version changes. A name is decided by the first pattern in that order that matches
 * it.
 */
using DataEdit.Engine.DataLocation.Container.Model;
using System;
using System.Collections.Generic;

namespace DataEdit.Engine.DataLocation.LocationFilter
{
    public class FilterAcceptReject
    {
        private readonly FilterCollection                 _scFilterAccept;
        private readonly FilterCollection                 _scFilterReject;

        private List<FilterWildcard>                      _lstTestFilters;

        /// <summary>
        /// These hold the versions last merged. Collection versions start at 0 and only rise, so -1
        /// forces a build on the first test that has filters present.
        /// </summary>
        int                                               _nVerAccept = -1;
        int                                               _nVerReject = -1;  

        public FilterAcceptReject()
        {
            _scFilterAccept = new FilterCollection(true);
            _scFilterReject = new FilterCollection(false);
        }

        public FilterCollection AcceptFilter
        {
            get 
            { 
                return _scFilterAccept; 
            }
        }

        public FilterCollection RejectFilter
        {
            get
            {
                return _scFilterReject;
            }
        }

        public bool TestFile(FileRecord fileTest)
        {
            if( UpdateTestArray() == true )
            {
                // When any filter is present, directories always pass and files are tested by
                // Name. With no filters, everything passes.
                if( fileTest.IsDirectory() == true )
                {
                    return true;
                }

                return TestValue(fileTest.Name);            
            }

            return true;
        }

        public bool TestFile(string strFileName)
        {
            if (UpdateTestArray() == false)
                return true;

            return TestValue(strFileName);
        }

        private bool TestValue(string strFileName)
        {
            //  Find a matching value
            for (int nLoop = 0; nLoop < _lstTestFilters.Count; nLoop++)
            {
                if (_lstTestFilters[nLoop].IsMatch(strFileName))
                {
                    return _lstTestFilters[nLoop].Accept;
                }
            }

            // A name that no pattern matches fails.
            return false;
        }

        private bool UpdateTestArray()
        {
            if (_scFilterAccept.Count > 0 || _scFilterReject.Count > 0)
            {
                //  Check Version of Filter Allow and Reject lists.
                if (_nVerAccept != _scFilterAccept.Version || _nVerReject != _scFilterReject.Version)
                {
                    _lstTestFilters = new List<FilterWildcard>();

                    _lstTestFilters.AddRange(_scFilterAccept);
                    _lstTestFilters.AddRange(_scFilterReject);

                    // Sorting uses FilterWildcard.CompareTo: weighting first, then ordinal text.
                    // Reject patterns carry negative weightings and are tried first, for example
                    // reject "*.tmp" at -22 before accept "*" at 100.
                    _lstTestFilters.Sort();

                    _nVerAccept = _scFilterAccept.Version;
                    _nVerReject = _scFilterReject.Version;
                }

                return true;
            }

            return false;
        }
    }
}
