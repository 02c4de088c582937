/*
 * Gives access to two option caches: one for the application and one for the user.
 */
using DataEdit.WPFGUI.ViewWindow.Options.Interface;

namespace DataEdit.WPFGUI.Interface
{
  public interface ISettingsContainer
  {
    IOptionCache ApplicationSettings { get; }

    IOptionCache UserSettings { get; }
  }
}
