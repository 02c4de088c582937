/*
 * Extension method that turns an engine FileRecord into a tree node. Records for which
 * IsDirectory() is true become StoreTreeDirectory, and all others become a plain StoreTreeFile.
 */
using DataEdit.Engine.DataLocation.Container.Model;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model.Mapper
{
    public static class TreeFileMapper
    {
        // StoreTreeFile Mapper
        public static StoreTreeFile ToTreeFile(this FileRecord fileRecord)
        {
            if(fileRecord.IsDirectory())
            {
                return new StoreTreeDirectory(fileRecord);
            }
            else
            {
                return new StoreTreeFile(fileRecord);
            };
        }
    }
}
