/*
 * Wraps a file path as a list item. ID and FullPath return the path as given, while Name and
 * Directory are split off through System.IO.Path.
 */
using WelmeLio.Core.Common;
using System.IO;
using WelmeLio.Core.Collections.List.Record.Interface;

namespace DataStream.WPFGUI.WindowView.Preview.Model
{
    public class SourceFile : NotificationObject, IListItem<string>
    {
        private readonly string _strFileName;

        public SourceFile(string strFileName)
        {
            _strFileName = strFileName;
        }


        public string ID => _strFileName;

        public string Name => Path.GetFileName(_strFileName);

        public string Directory => Path.GetDirectoryName(_strFileName);

        public string FullPath => _strFileName;
    }
}
