/*
 * Points the environment at the main editor executable in the same folder as this tool and picks
 * the data folders. The constructor swaps the running file name for DataEdit.WPFGUI.exe and
 * derives the name and folder from that path. The main window model then uses that path as the
 * handler when it creates associations. Each data path keeps the base location when the product
 * allows portable use and the system is not installed. Otherwise it builds a folder from the
 * company and product names under a Windows special folder.
 */
using System;
using System.IO;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.Boot.Services;
using WelmeLio.Core.Architecture.EntityRelationship;

namespace DataEdit.Extensions.WPFGUI.Services
{
    public class AppEnvironmentEditService : AppEnvironmentService
    {
        #region Variables
        private readonly string _strExeName;

        private readonly string _strExePath;

        private readonly string _strExeDirectory;

        #endregion

        #region Constructors
        public AppEnvironmentEditService()
            : base()
        {
            // The associations point at the main editor executable beside this tool.
            var exeName = "DataEdit.WPFGUI.exe";
            var exePath = base.ExePath;

            var filename = System.IO.Path.GetFileName(exePath);
            // Replace swaps the file name inside the full path, so a tool path ending in "Ext.exe"
            // becomes the same folder ending in "DataEdit.WPFGUI.exe".
            _strExePath = exePath.Replace(filename, exeName);

            // Name and folder come from the swapped path, so ExeName is "DataEdit.WPFGUI" and
            // ExeDirectory is the shared folder.
            _strExeName = System.IO.Path.GetFileNameWithoutExtension(_strExePath);
            _strExeDirectory = System.IO.Path.GetDirectoryName(_strExePath);
        }
        #endregion

        #region Methods
        public override string ExePath => _strExePath;

        public override string ExeName => _strExeName;

        public override string ExeDirectory => _strExeDirectory;

        protected override string InitialiseAppDataPath()
        {
            var product = ApplicationInstance.Current.Services.Locate<IAppProductService>();
            if (product.AllowPortable && !IsInstalledSystem())
            {
                return base.InitialiseAppDataPath();
            }

            var companyName = GetCompanyPathName();
            var productName = CleanNameForPath(ProductName);

            // In the installed case the path is CommonApplicationData, then company, then product,
            // joined with the platform separator.
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                   Path.DirectorySeparatorChar + companyName +
                   Path.DirectorySeparatorChar + productName;
        }

        protected override string InitialiseUserDataPath()
        {
            var product = ApplicationInstance.Current.Services.Locate<IAppProductService>();
            if (product.AllowPortable && !IsInstalledSystem())
            {
                return base.InitialiseUserDataPath();
            }

            var companyName = GetCompanyPathName();
            var productName = CleanNameForPath(ProductName);

            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                   Path.DirectorySeparatorChar + companyName +
                   Path.DirectorySeparatorChar + productName;
        }

        protected override string InitialiseTempDataPath()
        {
            var product = ApplicationInstance.Current.Services.Locate<IAppProductService>();
            if (product.AllowPortable && !IsInstalledSystem())
            {
                return base.InitialiseTempDataPath();
            }

            var companyName = GetCompanyPathName();
            var productName = CleanNameForPath(ProductName);

            // Temporary files go to a "_Working" folder under the product folder in local
            // application data.
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                   Path.DirectorySeparatorChar + companyName +
                   Path.DirectorySeparatorChar + productName +
                   Path.DirectorySeparatorChar + "_Working";
        }
        #endregion
    }
}
