namespace DataStream.WPFGUI.WindowView.Main.Interface
{
    /// <summary>
    /// The quick job page, whose single source can be set from a file or a directory.
    /// </summary>
    public interface IJobQuickContainer : IJobContainer
    {
        void SetFromFile(string fileName);

        void SetFromDirectory(string selectedPath);
    }
}
