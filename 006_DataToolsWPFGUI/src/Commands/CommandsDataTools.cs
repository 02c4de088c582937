/*
 * Defines shared routed commands as static fields, each created once in a static constructor with
 * a key, its owning type, an image resource key and help text. Guide, start and stop commands sit
 * in one internal class, and the data-profile editing command sits in a separate public class.
 */
using WelmeLio.Core.WPFGUI.Command.Model;

using WelmeLio.ApplicationCore.Boot;

using DataTools.WPFGUI.Contract;

namespace DataTools.WPFGUI.Commands
{
  #region DataToolsCommands : may be useful if different modules use the same commands
  class DataToolsCommands
  {
    public static RoutedRPSCommand ShowGuide;
    public static RoutedRPSCommand OperationStart;
    public static RoutedRPSCommand OperationStop;

    /// <summary>
    /// Runs once before any static member is first used, so every command is built and configured
    /// before a binding reads it.
    /// </summary>
    static DataToolsCommands()
    {
      ShowGuide = new RoutedRPSCommand(key: "ShowGuide", providerTypeDefined: typeof(DataToolsCommands));
      ShowGuide.ImageResource = "button-info";
      ShowGuide.HelpText = "Show a quick guide to getting started.";

      OperationStart = new RoutedRPSCommand(key: "OperationStart", providerTypeDefined: typeof(DataToolsCommands));
      OperationStart.ImageResource = "action-play-filled";
      OperationStart.HelpText = "";

      OperationStop = new RoutedRPSCommand(key: "OperationStop", providerTypeDefined: typeof(DataToolsCommands));
      OperationStop.ImageResource = "action-play-stop-filled";
      OperationStop.HelpText = "";
    }
  }
  #endregion

  public static class NavigationExCommands
  {
    public static RoutedRPSCommand DataProfilesEdit;

    static NavigationExCommands()
    {
      // Unlike the other commands, the key is passed positionally and contains spaces.
      DataProfilesEdit = new RoutedRPSCommand("Edit Data Profiles", typeof(NavigationExCommands));
      DataProfilesEdit.ImageResource = "file-resources-gear-filled";
      DataProfilesEdit.HelpText = "Edit Data Profiles, to customize delimiters (separators), clipboard formats and file associations.";
    }
  }
}
