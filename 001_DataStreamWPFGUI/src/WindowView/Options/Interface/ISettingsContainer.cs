namespace DataStream.WPFGUI.WindowView.Options.Interface
{
    /// <summary>
    /// The application and user option caches that the option pages edit.
    /// </summary>
    public interface ISettingsContainer
    {
        IOptionCache ApplicationSettings { get; }

        IOptionCache UserSettings { get; }
    }
}
