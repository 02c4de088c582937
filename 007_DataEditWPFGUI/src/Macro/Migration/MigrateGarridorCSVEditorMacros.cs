/*
 * Carries settings, data profiles, licenses, recent files and column templates over from an older
 * CSV editor's folders into this application's settings, resources and layout files. MigrateMaster
 * is the entry point: it checks a one-time flag in user settings, locates three services through
 * the application's service locator, builds the old application-wide and per-user folder paths,
 * and calls the individual Migrate methods only for folders that exist. Each Migrate method checks
 * its own file or folder and returns when it is absent, so whatever subset of old data exists is
 * moved. MigrateMaster ends with a single SaveSettings call.
 */
using DataEdit.Engine.Document.DocumentViewRecord;
using DataEdit.Engine.Document.DocumentViewRecord.Constant;
using DataEdit.Engine.Document.DocumentViewRecord.Helper;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Model;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Macro.Migration.Profiles;
using DataEdit.WPFGUI.Macro.Migration.Templates;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Settings;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Helper.TextFile;
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.Engine.FormatList.Helper;
using System;
using System.IO;
using System.Windows;

namespace DataEdit.WPFGUI.Macro.Migration
  {
  public static class MigrateGarridorCSVEditorMacros
    {
    #region Methods

    public static void MigrateMaster()
      {
      IAppFacilitiesService service = WelmeLio.Core.Architecture.EntityRelationship.ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>();

      // A missing key reads as false, so a fresh settings store runs the migration and a store
      // that already holds true returns here before any service beyond the first is located.
      if (service.UserSettings.GetValue("Application/CSVEditorMigrated", false)) return;  // Already migrated

      IAppEnvironmentService appEnvironment = WelmeLio.Core.Architecture.EntityRelationship.ApplicationInstance.Current.Services.Locate<IAppEnvironmentService>();
      IDataEditResourceService dataEditResources = WelmeLio.Core.Architecture.EntityRelationship.ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
      DataProfileCollection profilesSource = new DataProfileCollection();


      string profilesPath = MigrateGarridorCSVEditorMacros.GetAppDataPath(appEnvironment);
      string userPath = MigrateGarridorCSVEditorMacros.GetUserDataPath(appEnvironment);

      // The flag is written before any step runs, so once settings are saved, later calls stop at
      // the check above whether or not the old folders held anything.
      service.UserSettings.SetValue("Application/CSVEditorMigrated", true);

      // Application-wide data sits under the common application data folder. The single-document
      // window mode is set only when that folder exists.
      if (Directory.Exists(profilesPath))
        {
        // Migrate Application level settings and profiles
        service.UserSettings.SetValue("Appearance/WindowMode", Constant.WindowMode.SingleDocument);

        // MigrateAppSettings and MigrateProfiles both read this same application settings file.
        MigrateAppSettings(profilesPath + "\\Editor.WinGUI.settings", service);

        // Migrate profiles
        profilesSource.SetFromCopy(dataEditResources.DataProfiles);
        // Profiles are merged into a working copy of the current collection, which is then copied
        // back over dataEditResources.DataProfiles in one SetFromCopy call.
        MigrateProfiles(profilesPath + "\\Editor.WinGUI.settings", profilesSource);
        dataEditResources.DataProfiles.SetFromCopy(profilesSource);

        // Migrate licenses
        MigrateLicenses(profilesPath + "\\License", appEnvironment.AppDataPath + "\\License");
        }

      // Per-user data sits under the roaming application data folder and is handled independently
      // of the block above. Layouts are written to a Data Edit Layouts folder inside the user's
      // personal documents folder.
      if (Directory.Exists(userPath))
        {
        // Migrate user level settings
        MigrateUserSettings(userPath + "\\User.settings", service);

        // Migrate list of recent user files
        MigrateUserRecentFiles(userPath + "\\User.settings", dataEditResources);

        // Migrate view layouts
        MigrateViewLayouts(userPath + "\\Templates",
                           Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Data Edit Layouts");
        }
      // Persists what the steps wrote, including the migrated flag; the early return at the top
      // skips this call.
      service.SaveSettings();
      }


    /// <summary>
    /// Migrate application settings
    /// </summary>
    /// <param name="applicationSettingsPath">Path to Garridor CSV Editor application settings file</param>
    /// <param name="appFacilities">New application settings</param>
    public static void MigrateAppSettings(string applicationSettingsPath, IAppFacilitiesService appFacilities)
      {
      // Without the file, every proxy setting keeps its current value.
      if (File.Exists(applicationSettingsPath) == false) return;

      Setting settings = new Setting(applicationSettingsPath);
      Setting sNetwork = settings.AddPath("Application\\Network");

      // Each key falls back to the shown default when the old file lacks it; for example, no
      // ProxyPort entry stores port 80.
      appFacilities.AppSettings["Proxy/Enabled"] = sNetwork.GetValue("ProxyUse", false);
      appFacilities.AppSettings["Proxy/Address"] = sNetwork.GetValue("ProxyAddress", string.Empty);
      appFacilities.AppSettings["Proxy/Port"] = sNetwork.GetValue("ProxyPort", 80);
      appFacilities.AppSettings["Proxy/BypassLocal"] = sNetwork.GetValue("ProxyByPass", true);
      }

    /// <summary>
    /// Migrate user settings
    /// </summary>
    /// <param name="userSettingsPath">Path to Garridor CSV Editor user settings file</param>
    /// <param name="appFacilities">New user settings</param>
    public static void MigrateUserSettings(string userSettingsPath, IAppFacilitiesService appFacilities)
      {
      if (File.Exists(userSettingsPath) == false) return;


      Setting settings = new Setting(userSettingsPath);
      Setting setGeneral = settings.AddPath("Application\\General");

      // Every value in this method is read with a default, so an old file missing a section still
      // yields a complete set of new keys; for example, no MaxCellSize stores 128.
      appFacilities.UserSettings["File/MaxCellSize"] = setGeneral.GetValue<int>("MaxCellSize", 128);


      // Appearance settings branch  (ShowRowNumbers)
      setGeneral = settings.AddPath("Appearance\\General");

      // The old key ShownLineNumbers maps to the differently named
      // Appearance/Defaults/ShowRowNumbers.
      appFacilities.UserSettings["Appearance/Defaults/ShowRowNumbers"] =
        setGeneral.GetValue("ShownLineNumbers", true);


      // Defaults
      setGeneral = settings.AddPath("Application\\TextDefaults");

      appFacilities.UserSettings["Defaults/Encoding"] =
        setGeneral.GetValue<TextFileEncoding.EncodingSupported>("Encoding", TextFileEncoding.EncodingSupported.UTF8);

      // Cell and row separators are both read as LineBreak formats and default to the Windows
      // style.
      appFacilities.UserSettings["Defaults/CellSeperator"] =
        setGeneral.GetValue<LineBreak.Format>("CellBreak", LineBreak.Format.Windows);

      appFacilities.UserSettings["Defaults/LineSeperator"] =
        setGeneral.GetValue<LineBreak.Format>("RowBreak", LineBreak.Format.Windows);

      appFacilities.UserSettings["Defaults/AppendExtraLine"] =
        setGeneral.GetValue<bool>("TrailingLine", false);

      // Miscellaneous
      setGeneral = settings.AddPath("Application\\Miscellaneous");

      appFacilities.UserSettings["File/PromptFileChange"] =
        setGeneral.GetValue<bool>("PromptFileChange", true);
      }

    /// <summary>
    /// Migrate the Recent file list
    /// </summary>
    /// <param name="userSettingsPath">Path to Garridor CSV Editor user settings file</param>
    /// <param name="dataEditResources">Target resources holding the recent file list</param>
    public static void MigrateUserRecentFiles(string userSettingsPath, IDataEditResourceService dataEditResources)
      {
      if (File.Exists(userSettingsPath) == false) return;


      Setting settings = new Setting(userSettingsPath);

      Setting setGeneral = settings.AddPath("MainWindow\\MRUList");

      // Entries are added in the order Children yields them; a child whose value is not a string,
      // or is an empty string, is skipped.
      foreach (System.Collections.Generic.KeyValuePair<string, Setting> kpItem in setGeneral.Children)
        {
        // Find context for file
        string itemPath = kpItem.Value.Value as string;

        if (String.IsNullOrEmpty(itemPath) == false)
          {
          dataEditResources.MRUFilesDocument.AddEntry(itemPath);
          }
        }
      }


    /// <summary>
    /// Migrate the Old Data Profiles settings store into the new Data Profile and
    /// IO Profile based format
    /// </summary>
    /// <param name="applicationSettingsPath">Path of current settings file</param>
    public static void MigrateProfiles(string applicationSettingsPath,
                                       DataProfileCollection profilesTarget)
      {
      if (File.Exists(applicationSettingsPath) == false) return;


      // Old separator formats are loaded into this separate collection, then each is added to
      // profilesTarget unless an equivalent profile is already there.
      SeparatorFormatCollection profilesSource = new SeparatorFormatCollection();
      bool bPresent;
      // Counts the profiles inserted so far and is passed as the insert position, so the first new
      // profile goes to index 0, the second to 1, and so on, whatever was already in the target.
      int nTargetIndex = 0;

      SettingMacros.LoadFormats(new Setting(applicationSettingsPath), profilesSource);

      foreach (SeparatorFormat fItem in profilesSource)
        {
        // Check for existance
        bPresent = false;

        foreach (var pItem in profilesTarget)
          {
          // A format counts as present only when a profile matches on EqualsProfile and on every
          // clipboard and file setting; extensions ignore letter case, so .CSV matches .csv.
          if (pItem.EqualsProfile(fItem) &&
              pItem.ClipboardEnable == fItem.ClipboardEnable &&
              pItem.ClipboardDefault == fItem.ClipboardDefault &&
              pItem.ClipboardIncludeHeader == fItem.ClipboardIncludeHeader &&
              pItem.FileEnable == fItem.FileEnable &&
              String.Equals(pItem.FileExtensions, fItem.FileExtensions, StringComparison.OrdinalIgnoreCase) &&
              pItem.FileAssociate == fItem.FileAssociate)
            {
            bPresent = true;
            break;
            }
          }

        if (bPresent == false)
          {
          // Insert a new format profile in alphabetical order.
          DataProfile dpNew = profilesTarget.InsertNextName(nTargetIndex++, fItem.Name);
          dpNew.FieldOpen = fItem.FieldOpen;
          dpNew.FieldClose = fItem.FieldClose;          
          dpNew.FieldSeparate = fItem.FieldSeparate;
          dpNew.EscapeCharacter = fItem.EscapeCharacter;
          // The old quote mode becomes a flag: only AlwaysSurroundFields gives true, and every
          // other mode gives false.
          dpNew.AlwaysSurround = fItem.AlwaysSurround == WelmeLio.Core.TextTable.Shared.CSVQuoteMode.AlwaysSurroundFields;
          dpNew.FirstRowHeader = fItem.FirstRowHeader;
          dpNew.ClipboardEnable = fItem.ClipboardEnable;
          dpNew.ClipboardDefault = fItem.ClipboardDefault;
          dpNew.ClipboardIncludeHeader = fItem.ClipboardIncludeHeader;
          dpNew.FileEnable = fItem.FileEnable;
          dpNew.FileExtensions = fItem.FileExtensions;
          dpNew.FileAssociate = fItem.FileAssociate;
          }
        }
      }


    public static void MigrateViewLayouts(string templatesPath, string targetPath)
      {
      if (Directory.Exists(templatesPath) == false) return;

      Directory.CreateDirectory(targetPath);

      // Every file in the folder is tried whatever its extension; a file that fails to load or
      // save drops into the empty catch and the loop moves on.
      foreach (string strFile in Directory.EnumerateFiles(templatesPath, "*.*"))
        {
        try
          {

          TemplateColumnCollection templates = TemplateColumnCollection.LoadTemplate(strFile);
          ViewLayoutRecord targetView = new ViewLayoutRecord();


            foreach (TemplateColumn columnItem in templates)
              {

              // Each template column becomes a rule selecting source columns whose names match the
              // mask as a wildcard, placed with zero offset; the width is -1 when the template
              // gave none.
              ColumnViewRecord columnRecord =
                new ColumnViewRecord
                {
                  SelectExpression = columnItem.NameMask,
                  SelectMatch = ColumnMatch.Does,
                  SelectComparision = ColumnComparision.Match_WildCard,
                  PlacementPosition = MigrateGarridorCSVEditorMacros.ToColumnPosition(columnItem.Placement),
                  PlacementOffset = 0,
                  ColumnType = columnItem.ColumnType,
                  ViewVisible = columnItem.Visible,
                  ViewWidth = columnItem.ColumnWidthInPixels()
                };

              targetView.Columns.Add(columnRecord);
              }

            // For example, Sales.tpl becomes Sales.viewlay in targetPath, so two templates sharing
            // a base name write to the same target file.
            string strTargetName = targetPath + "\\" + Path.GetFileNameWithoutExtension(strFile) + ".viewlay";

            targetView.ToFile(strTargetName);
          
          }
          catch (Exception)
            {
            }
          }
      }


    public static void MigrateLicenses(string licensesPath, string targetPath)
      {
      if (Directory.Exists(licensesPath) == false) return;

      Directory.CreateDirectory(targetPath);

      foreach (string strFile in Directory.EnumerateFiles(licensesPath, "*.license"))
        {
        try
          {
          // Files whose full path contains Shipping in any letter case are left behind; the test
          // covers folder names as well as the file name.
          if (strFile.IndexOf("Shipping",StringComparison.InvariantCultureIgnoreCase) == -1)
            {
            string targetFile = targetPath + "\\" + Path.GetFileName(strFile);
            // Called without the overwrite flag, File.Copy throws when the target exists; the
            // catch swallows it, so licenses already present are kept.
            System.IO.File.Copy(strFile, targetFile);
            }
          }
          catch (Exception)
            {
            }
          }
      }


    #endregion

    #region Implementation

    /// <summary>
    /// Old application-wide folder: the common application data folder, then the company folder
    /// name from the environment service, then the old product folder.
    /// </summary>
    private static string GetAppDataPath(IAppEnvironmentService appEnvironment)
      {
      string companyName = appEnvironment.GetCompanyPathName();
      string applicationName = "Garridor CSV Editor";

      return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + 
        Path.DirectorySeparatorChar + companyName + 
        Path.DirectorySeparatorChar + applicationName;
      }

   /// <summary>
   /// Same layout as GetAppDataPath but rooted in the roaming per-user application data folder.
   /// </summary>
   private static string GetUserDataPath(IAppEnvironmentService appEnvironment)
      {
      string companyName = appEnvironment.GetCompanyPathName();
      string applicationName = "Garridor CSV Editor";

      return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + 
        Path.DirectorySeparatorChar + companyName + 
        Path.DirectorySeparatorChar + applicationName;
      }


    /// <summary>
    /// DontMove, and any value not listed, maps to ColumnPosition.Source.
    /// </summary>
    private static ColumnPosition ToColumnPosition(TemplateColumn.MergePosition mergePosition)
      {
      switch (mergePosition)
        {
        case TemplateColumn.MergePosition.Left: return ColumnPosition.Start;
        case TemplateColumn.MergePosition.Right: return ColumnPosition.End;
        case TemplateColumn.MergePosition.TemplatePosition: return ColumnPosition.Layout;
        default: return ColumnPosition.Source;
        }
      }


    #endregion

    }
  }
