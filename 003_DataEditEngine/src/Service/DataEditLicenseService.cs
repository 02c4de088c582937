using System;
using DataEdit.Engine.Contract;
using DataEdit.Engine.Document.Interface;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.Boot.Product.Licensing.Constants;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataEdit.Engine.Service
{
    /// <summary>
    /// Provides checks for pro license in dataedit
    /// </summary>
    public class DataEditLicenseService : IDataEditLicenseService, IService, IScopeApplication
    {
        #region Private Fields

        /// <summary>
        /// Max rows that lite mode is allowed
        /// </summary>
        private const int MAX_LITE_ROWS = 2500;

        /// <summary>
        /// Holds the AppLicenseService
        /// </summary>
        private IAppLicenseService _appLicenseService;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Gets the AppLicenses instance
        /// </summary>
        public IAppLicenseService AppLicenses
        {
            get
            {
                // The license service is looked up on first use rather than at construction,
                // because licensing is applied after the application has started.
                if (_appLicenseService == null)
                {
                    _appLicenseService = ApplicationInstance.Current.Services.Locate<IAppLicenseService>();
                }
                return _appLicenseService;
            }
        }

        /// <summary>
        /// Gets the max rows allowed in lite license mode
        /// </summary>
        public int MaximumLitRows
        {
            get { return MAX_LITE_ROWS; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Determine if the document view is over the row limit cap
        /// </summary>
        /// <param name="documentView">The document to test</param>
        /// <returns>True if over limit</returns>
        public bool IsOverRowLimit(IDataView documentView)
        {
            // A missing view or a missing data view counts as within the limit.
            if (documentView?.DataView == null)
            {
                return false;
            }

            return IsOverRowLimit(documentView.DataView.Rows.Count);
        }

        /// <summary>
        /// Determine if the document view is over the row limit cap
        /// </summary>
        /// <param name="sourceCheck">The document to test</param>
        /// <returns>True if over limit</returns>
        public bool IsOverRowLimit(ICellSource sourceCheck)
        {
            // sourceCheck must not be null, because there is no null guard here.
            return IsOverRowLimit(sourceCheck.Rows.Count);
        }

        /// <summary>
        /// Determine if the document view is over the row limit cap
        /// </summary>
        /// <param name="countTest">The count to test</param>
        /// <returns>True if over limit</returns>
        public bool IsOverRowLimit(int countTest)
        {
            // Only the Standalone and StandalonePro modes are uncapped. Lite, Demo and any
            // unrecognised mode are capped.
            switch(AppLicenses.ApplicationMode)
            {
                case ApplicationMode.Standalone:
                    return false;
                case ApplicationMode.StandalonePro:
                    return false;
                case ApplicationMode.StandaloneLite:
                case ApplicationMode.StandaloneDemo:
                default:
                    // The check uses strictly greater than, so exactly 2500 rows is still allowed
                    // and 2501 rows is over the limit.
                    return countTest > MAX_LITE_ROWS;
            }
        }

        #endregion Public Methods

        #region Application Private Methods

        /// <summary>
        /// Called when the application initializes
        /// </summary>
        void IScopeApplication.InitialiseApplication()
        {
        }

        /// <summary>
        /// Called when the application has been initialized and is fully started
        /// </summary>
        void IScopeApplication.StartApplication()
        {
            // Can not do anything here because the license has not been applied
        }

        /// <summary>
        /// Called just before the application closes allowing the application to clean itself up
        /// </summary>
        /// <param name="expError">If the application errors as a result of an unhandled exception then this exception will be set</param>
        void IScopeApplication.CloseApplication(Exception expError)
        {
        }

        #endregion Application Private Methods
    }
}
