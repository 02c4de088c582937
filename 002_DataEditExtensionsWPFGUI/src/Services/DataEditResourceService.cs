/*
 * Holds the application-wide data profiles and background worker pool. Each is made on first use
 * and dropped when the application closes. DataProfileHelper loads the profiles using the located
 * environment service, and the pool is a private Background instance run at highest thread
 * priority.
 */
using System;
using DataApp.Shared.Engine;
using DataApp.Shared.Engine.FormatList;
using DataEdit.Extensions.WPFGUI.Contract;
using DataEdit.Extensions.WPFGUI.Helper;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.Architecture.EntityRelationship;

namespace DataEdit.Extensions.WPFGUI.Services
{
    public class DataEditResourceService : IDataEditResourceService, IScopeApplication
    {
        private DataProfileCollection _dataProfiles;
        private Background _backgroundProcessor;

        #region Properties

        /// <summary>
        /// All the data profiles
        /// </summary>
        public DataProfileCollection DataProfiles
        {
            get
            {
                // Loaded only once; later reads return the same collection until close clears it.
                if (_dataProfiles == null)
                {
                    var envService = ApplicationInstance.Current.Services.Locate<IAppEnvironmentService>();
                    _dataProfiles = DataProfileHelper.LoadProfiles(envService);
                }

                return _dataProfiles;
            }
        }

        public Background Processor
        {
            get
            {
                if (_backgroundProcessor == null)
                {
                    // Four workers per processor with a floor of four: 2 processors give 8 and 1
                    // processor gives 4.
                    var workerThreads = Math.Max(4, Environment.ProcessorCount * 4);
                    _backgroundProcessor =
                        Background.CreatePrivate(System.Threading.ThreadPriority.Highest, workerThreads);
                }

                return _backgroundProcessor;
            }
        }
        #endregion

        #region IScope Implementation

        void IScopeApplication.InitialiseApplication()
        {
        }

        void IScopeApplication.StartApplication()
        {
        }

        void IScopeApplication.CloseApplication(Exception expError)
        {
            // The pool is disposed and cleared and the profiles are dropped, so a later read of
            // either property creates them again.
            if (_backgroundProcessor != null)
            {
                _backgroundProcessor.Dispose();
                _backgroundProcessor = null;
            }

            _dataProfiles = null;
        }
        #endregion
    }
}
