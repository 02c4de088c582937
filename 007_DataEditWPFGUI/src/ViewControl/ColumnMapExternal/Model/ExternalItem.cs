/*
 * A source path offered for mapping; the path is fixed at construction, and the mapped list
 * matches its rows to source items by this string alone.
 */
using WelmeLio.Core.Common;

namespace DataEdit.WPFGUI.ViewControl.ColumnMapExternal.Model
{
    public class ExternalItem : NotificationObject
    {
        public ExternalItem()
        {
            _externalPath = string.Empty;
        }

        public ExternalItem(string path)
        {
            _externalPath = path;
        }

        private ExternalItemCollection  _owner      = null;
        private readonly string         _externalPath;

        public string ExternalPath => _externalPath;

        public ExternalItemCollection Owner { get => _owner; internal set => _owner = value; }

        internal void FireChanged()
        {
        }
    }
}
