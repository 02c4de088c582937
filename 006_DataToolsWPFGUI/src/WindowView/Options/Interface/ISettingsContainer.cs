/*
 * Contracts for a cached options store read and written by string path with defaults, and a
 * container holding separate application and user stores.
 */
using System;

namespace DataTools.WPFGUI.WindowView.Options.Interface
{
  public interface IOptionCache
  {
    Int32 ChangeCount { get; }

    T GetValue<T>(String strPath, T objDefault);
    /// <summary>
    /// The default comes from a function instead of a ready value.
    /// </summary>
    T GetValue<T>(String strPath, Func<T> funcDefault);
    Boolean SetValue<T>(String strPath, T tValue);

    T GetValueDirect<T>(String strPath, T objDefault);

    void Save();
    void Clear();
  }

  public interface ISettingsContainer
  {
    IOptionCache ApplicationSettings { get; }
    IOptionCache UserSettings { get; }
  }
}
