/*
 * Copies a DataProfile and stored settings onto a CSV configuration, and keeps the compressed flag
 * in step with the file name's compression extension. Every method changes the configuration only
 * when it is a ConfigurationCSV. The methods that return a configuration give back the result of
 * the cast, which is null for other types. Because of this, chained calls such as ToConfiguration
 * followed by FileNameToCompressed and ApplySettings carry on quietly with null.
 * CompressedToFileName instead returns the name unchanged for other types.
 */
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.FormatList;
using WelmeLio.Core.Architecture.Settings;
using WelmeLio.Core.IO.Helper;
using WelmeLio.Core.Text.Helper.TextFile;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Shared;
using System.IO;
using System.Text;

namespace DataEdit.Engine.Helper;

public static class ConfigurationExtensions
{

    public static IConfiguration ToConfiguration(this DataProfile dataProfile, bool clipboard)
    {
        ConfigurationCSV configuration = new ConfigurationCSV();
        // Always starts from a new CSV configuration, so only the profile values and the class's
        // own defaults apply.
        return dataProfile.UpdateConfiguration(configuration, clipboard);
    }

    public static IConfiguration UpdateConfiguration(this DataProfile dataProfile, IConfiguration configuration, bool clipboard)
    {
        var configurationCSV = configuration as ConfigurationCSV;
        if (configurationCSV != null)
        {
            configurationCSV.Delimeters.FieldOpen = DelimeterSet.DecodeChar(dataProfile.FieldOpen);
            configurationCSV.Delimeters.FieldClose = DelimeterSet.DecodeChar(dataProfile.FieldClose);
            configurationCSV.Delimeters.FieldSeparate = DelimeterSet.DecodeChar(dataProfile.FieldSeparate);
            configurationCSV.Delimeters.EscapeCharacter = DelimeterSet.DecodeChar(dataProfile.EscapeCharacter);
            // Built after all four delimiters are decoded, so it is created from the decoded
            // values just assigned.
            configurationCSV.DelimetersProfile = new DelimeterSet(configurationCSV.Delimeters);
            configurationCSV.HasHeader = dataProfile.FirstRowHeader;
            configurationCSV.AlwaysSurround = dataProfile.AlwaysSurround;
            //==
            if (clipboard == true)
            {
                // Overrides the FirstRowHeader value set above, so clipboard exports follow the
                // clipboard header option. This works only because it runs after that assignment.
                configurationCSV.HasHeader = dataProfile.ClipboardIncludeHeader;
            }
        }
        return configurationCSV;
    }

    public static IConfiguration FileNameToCompressed(this IConfiguration configuration, string fileName)
    {
        var configurationCSV = configuration as ConfigurationCSV;
        if (configurationCSV != null)
        {
            // The flag comes from the file name alone; the file content is not checked.
            configurationCSV.Compressed = CompressionHelper.IsCompressedFileName(fileName);
        }
        return configurationCSV;
    }

    public static string CompressedToFileName(this IConfiguration configuration, string fileName)
    {
        if (configuration is ConfigurationCSV configurationCSV)
        {
            if (configurationCSV.Compressed == true)
            {
                if (CompressionHelper.IsCompressedFileName(fileName) == false)
                {
                    // Adds .gz only when the helper does not already see a compressed name.
                    // Example: data.csv becomes data.csv.gz, while data.csv.gz stays as it is.
                    fileName = fileName + ".gz";
                }
            }
            else
            {
                string ext = Path.GetExtension(fileName);
                // Removes each trailing extension the helper recognizes in turn, so several
                // stacked compression extensions are all stripped. Stripping stops at the first
                // extension it does not recognize.
                while (CompressionHelper.IsCompressedFileName(ext) == true)
                {
                    fileName = fileName.Remove(fileName.Length - ext.Length);
                    ext = Path.GetExtension(fileName);
                }
            }
        }
        return fileName;
    }

    public static IConfiguration ApplySettings(this IConfiguration configuration, Setting settingRoot, bool hasEncoding)
    {
        var configurationCSV = configuration as ConfigurationCSV;
        if (configurationCSV != null)
        {
            // Sets the fallback used by encoding auto-detection, with UTF-8 without BOM as the
            // default given to the settings lookup.
            configurationCSV.AutoDetectFallbackEncoding = settingRoot.GetValue("Defaults/Encoding", TextFileEncoding.EncodingSupported.UTF8_NoBOM);
            configurationCSV.AutoDetectFallbackEncodingSpecific = settingRoot.GetValue("Defaults/EncodingSpecific", Encoding.UTF8.EncodingName);
            // When the caller already has an explicit encoding, only the fallback changes;
            // otherwise the fallback also becomes the active encoding.
            if (hasEncoding == false)
            {
                configurationCSV.Encoding = configurationCSV.AutoDetectFallbackEncoding;
                configurationCSV.EncodingSpecific = configurationCSV.AutoDetectFallbackEncodingSpecific;
            }
        }
        return configurationCSV;
    }

    public static IConfiguration ApplyDefaults(this IConfiguration configuration, Setting settingRoot, bool hasEncoding)
    {
        var configurationCSV = configuration as ConfigurationCSV;
        if (configurationCSV != null)
        {
            // Unlike ApplySettings, this also sets separators and the extra-line option. Its
            // encoding branch reads the same settings keys but does not touch the auto-detect
            // fallback.
            configurationCSV.CellSeperator = settingRoot.GetValue("Defaults/CellSeperator", LineBreak.Format.Standard);
            configurationCSV.LineSeperator = settingRoot.GetValue("Defaults/LineSeperator", LineBreak.Format.Standard);
            configurationCSV.AppendExtraLine = settingRoot.GetValue("Defaults/AppendExtraLine", false);
            if (hasEncoding == false)
            {
                configurationCSV.Encoding = settingRoot.GetValue("Defaults/Encoding", TextFileEncoding.EncodingSupported.UTF8_NoBOM);
                configurationCSV.EncodingSpecific = settingRoot.GetValue("Defaults/EncodingSpecific", Encoding.UTF8.EncodingName);
            }
        }
        return configurationCSV;
    }

}
