/*
 * Defines application-level routed commands as static fields of one static class: eight for a
 * browsed Location, three for Data Cleaners, two editor launchers and one for showing command line
 * parameters. The static constructor builds every command from two display strings and this class
 * as owner type, then sets each one's image key and help text. Other code reads these fields, for
 * example to bind them to menus or handlers. It finds them already filled, because the runtime
 * runs the static constructor once, before the first access to any field of the class.
 */
using WelmeLio.Core.WPFGUI.Command.Model;

namespace DataEdit.WPFGUI.Commands 
{
  /// <summary>
  /// A static holder, so there is no instance state; the fourteen fields below are the only data,
  /// and all of them are created together in the static constructor.
  /// </summary>
  public static class ApplicationExCommands
  {
    /// <summary>
    /// Commands that act on the open Location and on the item selected in it; their second
    /// constructor strings all start with "Location:".
    /// </summary>
    public static RoutedRPSCommand LocationOpen;
    public static RoutedRPSCommand LocationClose;
    public static RoutedRPSCommand LocationRefresh;
    public static RoutedRPSCommand LocationReveal;
    public static RoutedRPSCommand LocationCopyPath;
    public static RoutedRPSCommand LocationCopyPathRelative;
    public static RoutedRPSCommand LocationRename;
    public static RoutedRPSCommand LocationDelete;

    /// <summary>
    /// Commands for creating, loading from disk and running a Data Cleaner.
    /// </summary>
    public static RoutedRPSCommand DataCleanerNew;
    public static RoutedRPSCommand DataCleanerOpenFile;
    public static RoutedRPSCommand DataCleanerExecute;

    /// <summary>
    /// Commands that open the editors for Data Profiles and for command keyboard shortcuts.
    /// </summary>
    public static RoutedRPSCommand DataProfilesEdit;
    public static RoutedRPSCommand CommandsEdit;

    /// <summary>
    /// Standalone command whose second string uses its own "Parameters:" prefix.
    /// </summary>
    public static RoutedRPSCommand ShowCommandLineParameters;

    /// <summary>
    /// Each command is constructed before its ImageResource and HelpText are set, because setting a
    /// property on a field that is still null would throw a NullReferenceException and abort type
    /// initialization.
    /// </summary>
    static ApplicationExCommands() {
      // Every command receives a short label, then a "Group: Action" string, then
      // typeof(ApplicationExCommands) as the owning type.
      ApplicationExCommands.LocationOpen                = new RoutedRPSCommand("Open Location", "Location: Open", typeof(ApplicationExCommands));
      ApplicationExCommands.LocationOpen.ImageResource  = "folder-open-filled_2";
      ApplicationExCommands.LocationOpen.HelpText       = "Open a Location containing folders and files.";
      ApplicationExCommands.LocationClose               = new RoutedRPSCommand("Close Location", "Location: Close", typeof(ApplicationExCommands));
      ApplicationExCommands.LocationClose.ImageResource = "close";
      ApplicationExCommands.LocationClose.HelpText      = "Close the current Location.";
      ApplicationExCommands.LocationRefresh                = new RoutedRPSCommand("Refresh Folder", "Location: Refresh Folder", typeof(ApplicationExCommands));
      ApplicationExCommands.LocationRefresh.ImageResource  = "symbol-update";
      ApplicationExCommands.LocationRefresh.HelpText       = "Refresh the sub folders and files contained in the Location folder.";
      ApplicationExCommands.LocationReveal                 = new RoutedRPSCommand("Reveal Folder in Explorer", "Location: Reveal Folder", typeof(ApplicationExCommands));
      ApplicationExCommands.LocationReveal.ImageResource   = "open-filled";
      ApplicationExCommands.LocationReveal.HelpText        = "Open Explorer and move to the selected folder.";
      ApplicationExCommands.LocationCopyPath               = new RoutedRPSCommand("Copy Path", "Location: Copy Path", typeof(ApplicationExCommands));
      ApplicationExCommands.LocationCopyPath.ImageResource = "clipboard-copy";
      ApplicationExCommands.LocationCopyPath.HelpText      = "Copy the absolute path to the selected folder.";
      ApplicationExCommands.LocationCopyPathRelative                = new RoutedRPSCommand("Copy Relative Path", "Location: Copy Path - Relative", typeof(ApplicationExCommands));
      // This is the only command in this class given an empty image key instead of a named
      // resource.
      ApplicationExCommands.LocationCopyPathRelative.ImageResource  = string.Empty;
      ApplicationExCommands.LocationCopyPathRelative.HelpText       = "Copy the path to the selected folder relative to the path of the Location.";
      ApplicationExCommands.LocationRename                = new RoutedRPSCommand("Rename File or Folder", "Location: Rename", typeof(ApplicationExCommands));
      ApplicationExCommands.LocationRename.ImageResource  = "rename";
      ApplicationExCommands.LocationRename.HelpText       = "Rename the selected item in the Location.";
      ApplicationExCommands.LocationDelete                = new RoutedRPSCommand("Delete File or Folder", "Location: Delete", typeof(ApplicationExCommands));
      ApplicationExCommands.LocationDelete.ImageResource  = "symbol-cancel";
      ApplicationExCommands.LocationDelete.HelpText       = "Delete the selected item from the Location.";

      // Data Cleaner commands follow the same three-step pattern, each with its own image key.
      ApplicationExCommands.DataCleanerNew                = new RoutedRPSCommand("Create a new empty Data Cleaner", "Data Cleaner: New", typeof(ApplicationExCommands));
      ApplicationExCommands.DataCleanerNew.ImageResource  = "create-new";
      ApplicationExCommands.DataCleanerNew.HelpText       = "Open a new empty Data Cleaner.";
      ApplicationExCommands.DataCleanerOpenFile                = new RoutedRPSCommand("Open a Data Cleaner from File", "Data Cleaner: Open File", typeof(ApplicationExCommands));
      ApplicationExCommands.DataCleanerOpenFile.ImageResource  = "folder-open-filled";
      ApplicationExCommands.DataCleanerOpenFile.HelpText       = "Open a Data Cleaner previously saved to disk.";
      ApplicationExCommands.DataCleanerExecute                = new RoutedRPSCommand("Execute a Data Cleaner", "Data Cleaner: Execute", typeof(ApplicationExCommands));
      ApplicationExCommands.DataCleanerExecute.ImageResource  = "execute";
      ApplicationExCommands.DataCleanerExecute.HelpText       = "Open a Data Cleaner add apply it to the local document.";

      // Both editor commands carry help text that names what the user can change: delimiters,
      // clipboard formats, file associations and shortcuts.
      ApplicationExCommands.DataProfilesEdit                = new RoutedRPSCommand("Edit Data Profiles", "Data Profiles: Edit", typeof(ApplicationExCommands));
      ApplicationExCommands.DataProfilesEdit.ImageResource  = "file-resources-gear-filled";
      ApplicationExCommands.DataProfilesEdit.HelpText       = "Edit Data Profiles, to customize delimiters (separators), clipboard formats and file associations.";
      ApplicationExCommands.CommandsEdit                    = new RoutedRPSCommand("Edit Commands", "Commands: Edit", typeof(ApplicationExCommands));
      ApplicationExCommands.CommandsEdit.ImageResource      = "application-console";
      ApplicationExCommands.CommandsEdit.HelpText           = "Edit the keyboard Shortcuts associated with the application Commands.";

      // The last command created; after this line all fourteen fields hold a non-null command.
      ApplicationExCommands.ShowCommandLineParameters = new RoutedRPSCommand("Show Command Line Parameters", "Parameters: Show", typeof(ApplicationExCommands));
      ApplicationExCommands.ShowCommandLineParameters.ImageResource = "application-console-filled";
      ApplicationExCommands.ShowCommandLineParameters.HelpText      = "Show the command line parameters for Garridor Data Edit.";
    }

  } // ApplicationExCommands
}
