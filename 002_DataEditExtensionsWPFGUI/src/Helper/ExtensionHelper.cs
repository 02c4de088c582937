using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using DataEdit.Extensions.WPFGUI.Model;

namespace DataEdit.Extensions.WPFGUI.Helper;

/// <summary>
/// The Extension Helper class
/// </summary>
public static class ExtensionHelper
{
    /// <summary>
    /// The application name
    /// </summary>
    public static string APPLICATION_NAME = "WelmeLio.DataEdit";

    /// <summary>Get a list of associated extentions</summary>
    /// <returns>List of extentions</returns>
    public static IEnumerable<string> Associations_LoadList()
    {
        using (RegistryKey? rkClassesRoot = Registry.ClassesRoot)
        {
            // Scans every key under HKEY_CLASSES_ROOT, so this can be slow; subkeys that cannot be
            // opened are skipped.
            foreach (string strKey in rkClassesRoot.GetSubKeyNames())
            {
                using (RegistryKey? rkExtentionRoot = rkClassesRoot.OpenSubKey(strKey))
                {
                    if (rkExtentionRoot != null)
                    {
                        // Reads the default value, which holds the ProgID for an extension key
                        // such as ".csv".
                        string? strProgramID = rkExtentionRoot.GetValue(null, string.Empty) as string;
                        // The ProgID comparison ignores case. The dot is removed from the result,
                        // so ".csv" is returned as "csv", the form the other methods expect.
                        if (!string.IsNullOrEmpty(strProgramID) && string.Compare(strProgramID, APPLICATION_NAME, StringComparison.OrdinalIgnoreCase) == 0)
                            yield return strKey.Replace(".", string.Empty);
                    }
                }
            }
        }
    }

    /// <summary>Create the data edit association to inform Windows about the file type</summary>
    /// <param name="strExtension">The extension we are creating an association for</param>
    /// <param name="exePath">The path to the exe file that will act on the extensions</param>
    public static void Association_Create(string strExtension, string exePath)
    {
        Association? associate = null;

        try
        {
            // Callers pass the extension without its dot; the dot is added here, so "csv" becomes
            // ".csv".
            associate = new Association()
            {
                Extension = "." + strExtension,
                ProgramID = APPLICATION_NAME,
                ContentType = "text/csv",
                Description = "Data Edit",
                IconPath = MakeIconPath(exePath),
                Commands =
                {
                    new Command("Open", "\"" + exePath + "\" \"%1\"")
                },
            };

            associate.Create();
        }
        catch (System.Exception ex)
        {
            AppLog.Output.WriteError("Setting file association", ex);
        }
    }

    /// <summary>Detect whether the data edit association exists for the file type</summary>
    /// <param name="strExtension">The extention to check</param>
    /// <returns>True if found, otherwise false</returns>
    public static bool Association_Detect(string strExtension)
    {
        try
        {
            Association? associate = new Association("." + strExtension);
            // An association counts as present when its description is non-empty; any exception
            // during lookup yields false.
            return associate.Description.Length > 0;
        }
        catch (System.Exception) { }

        return false;
    }

    /// <summary>Delete the created program and extension association from Shell</summary>
    /// <param name="strExtension">The extension we wish to remove</param>
    public static void Association_Delete(string strExtension)
    {
        Association? associate = null;

        try
        {
            associate = new Association()
            {
                Extension = "." + strExtension,
                ProgramID = APPLICATION_NAME,
            };

            // Removes only the extension link; the ProgID entry stays until Program_Delete is
            // called.
            associate.RemoveExtension();
        }
        catch (System.Exception ex)
        {
            AppLog.Output.WriteError("Deleting file association", ex);
        }
    }

    /// <summary>Delete the created program and extension association from Shell</summary>
    public static void Program_Delete()
    {
        Association? associate = null;

        try
        {
            associate = new Association()
            {
                ProgramID = APPLICATION_NAME,
            };

            associate.RemoveProgram();
        }
        catch (System.Exception ex)
        {
            AppLog.Output.WriteError("Deleting file association", ex);
        }
    }

    /// <summary>Create the path to the icon to use when associated</summary>
    /// <param name="exePath">The path to the exe that needs a Icon path</param>
    /// <returns>Path to the icon in the Icons folder beside the exe</returns>
    private static string MakeIconPath(string exePath)
    {
        string exeFolder = Path.GetDirectoryName(exePath);
        // For example, "C:\App\DataEdit.exe" gives "C:\App\Icons\DocumentCSV.ico".
        return string.Format("{0}{1}Icons{2}DocumentCSV.ico", exeFolder, Path.DirectorySeparatorChar, Path.DirectorySeparatorChar);
    }
}
