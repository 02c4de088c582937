namespace DataStream.WPFGUI.WindowView.Options.Interface
{
    /// <summary>
    /// The application and user option caches that the option pages edit.
    /// </summary>
    public interface ISettingsContainer
    {
        IOptionCache ApplicationSettings { get; }

        IOptionCache UserSettings { get; }

        /// <summary>
        /// Number of changes in both caches not saved yet.
        /// </summary>
        int ChangeCount { get; }

        /// <summary>
        /// Number of changes made while the options are open, saved or not.
        /// </summary>
        int TotalChangeCount { get; }

        void Save();

        void Clear();
    }
}
