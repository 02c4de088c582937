/*
 * Carries the StoreTreeFile affected by a file change. The file is set once in the constructor and
 * exposed read-only through Item.
 */
namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model.Events
{
    public class FileChangeEventArgs
    {
        #region Private members
        private readonly StoreTreeFile _tItem = null;
        #endregion
        #region Constructor
        public FileChangeEventArgs(StoreTreeFile tItem)
        {
            _tItem = tItem;
        }
        #endregion
        #region Public Properties
        public StoreTreeFile Item
        {
            get { return _tItem; }
        }
        #endregion
    }
}
