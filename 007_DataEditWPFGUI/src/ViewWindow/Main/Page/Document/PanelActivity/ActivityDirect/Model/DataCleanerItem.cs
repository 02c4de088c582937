using DataApp.Shared.WPFGUI.Services;
using DataEdit.WPFGUI.Messages;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using System.IO;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect.Model
{
    /// <summary>
    /// View Model Item for DataCleanerList
    /// </summary>
    /// <remarks>
    /// Path is used as the key item
    /// </remarks>
    public class DataCleanerItem : WelmeLio.Core.MVVM.ViewModel.BoundTypes.ItemSelect<string>
    {
        /// <summary>
        /// Built the first time it is read from the key path, then cached; the path itself never
        /// changes.
        /// </summary>
        private string _name;

        /// <summary>
        /// Construction
        /// </summary>
        /// <param name="fileName">Key Parameter</param>
        public DataCleanerItem(string fileName)
            : base(fileName)
        {
        }

        /// <summary>
        /// Maintenance item name
        /// </summary>
        public string Name => _name ?? (_name = Path.GetFileNameWithoutExtension(Model));

        /// <summary>
        /// Maintenance item Path
        /// </summary>
        public string FileName => Model;
    }
}
