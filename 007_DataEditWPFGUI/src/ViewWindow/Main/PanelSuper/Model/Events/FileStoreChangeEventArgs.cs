/*
 * Event data for a change in a file store tree. It holds an Action value for the kind of change,
 * the StoreTreeFile involved and a name. All three are fixed at construction, and the two-argument
 * constructor chains to the three-argument one with an empty name.
 */
using System;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model.Events
{
    public class FileStoreChangeEventArgs : EventArgs
    {
        #region Enums
        public enum Action
        {
            Added,
            Changeing,
            Changed,
            Deleting,
            Deleted,
            Expanding,
        }
        #endregion
        #region Private members
        private readonly Action _actChange;
        private readonly string _strName;
        private readonly StoreTreeFile _fileChanged = null;
        #endregion
        #region Constructor
        public FileStoreChangeEventArgs(Action actChange, StoreTreeFile fileChanged)
            : this(actChange, string.Empty, fileChanged)
        {
        }
        public FileStoreChangeEventArgs(Action actChange, string strName, StoreTreeFile fileChanged)
        {
            _actChange = actChange;
            _fileChanged = fileChanged;
            _strName = strName;
        }
        #endregion
        #region Public Properties
        public Action Change
        {
            get { return _actChange; }
        }
        public StoreTreeFile File
        {
            get { return _fileChanged; }
        }
        /// <summary>
        /// Empty when the two-argument constructor was used.
        /// </summary>
        public string Name
        {
            get { return _strName; }
        }
        #endregion
    }
}
