// Replacement for the framework's web start-up helper (WelmeLio.Core.WEBEngine.Helper); called members only.
using System.Net;

namespace WelmeLio.Core.WEBEngine.Helper
{
    public static class ConfigurationHelper
    {
        /// <summary>
        /// Sets the process-wide connection limits before many web calls run side by side.
        /// </summary>
        public static void InitInternet()
        {
#pragma warning disable SYSLIB0014
            ServicePointManager.DefaultConnectionLimit = System.Math.Max(ServicePointManager.DefaultConnectionLimit, 64);
#pragma warning restore SYSLIB0014
        }
    }
}
