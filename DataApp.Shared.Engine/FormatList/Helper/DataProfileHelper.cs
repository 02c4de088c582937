using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using DataApp.Shared.Engine.FormatList.Interface;

namespace DataApp.Shared.Engine.FormatList.Helper
{
    /// <summary>
    /// Looks up data profiles by file extension and fills a list with the default profiles.
    /// </summary>
    public static class DataProfileHelper
    {
        /// <summary>
        /// The list separator of the current culture, e.g. "," or ";".
        /// </summary>
        public static string LocalListSeparator => CultureInfo.CurrentCulture.TextInfo.ListSeparator;

        /// <summary>
        /// The first file profile that lists the extension (with or without the dot, any case). An
        /// extension no profile lists (e.g. "gz" of data.csv.gz) gets the first file profile, so
        /// a file is always read with some profile; null only when there is no file profile.
        /// </summary>
        public static DataProfile FindFromExtension(DataProfileCollection dataProfiles, string extension)
        {
            string cleanExtension = (extension ?? string.Empty).Trim().TrimStart('.').ToLowerInvariant();
            return dataProfiles.FirstOrDefault(profile => profile.FileEnable && profile.Extensions.Contains(cleanExtension))
                ?? dataProfiles.FirstOrDefault(profile => profile.FileEnable);
        }

        /// <summary>
        /// The first profile that reads and writes delimited text as the descriptor does (same
        /// characters and header row), or null.
        /// </summary>
        public static DataProfile FindFromProfile(DataProfileCollection dataProfiles, IDelimeterDescriptor descriptor)
        {
            if (descriptor == null)
            {
                return null;
            }

            return dataProfiles.FirstOrDefault(profile =>
                profile.FieldOpen == descriptor.FieldOpen
                && profile.FieldClose == descriptor.FieldClose
                && profile.FieldSeparate == descriptor.FieldSeparate
                && profile.EscapeCharacter == descriptor.EscapeCharacter
                && profile.FirstRowHeader == descriptor.FirstRowHeader);
        }

        /// <summary>
        /// The clipboard profile marked as default; else the first clipboard profile; else the
        /// first profile; null when there are none.
        /// </summary>
        public static DataProfile FindClipboardDefault(this DataProfileCollection dataProfiles)
        {
            return dataProfiles.FirstOrDefault(profile => profile.ClipboardEnable && profile.ClipboardDefault)
                ?? dataProfiles.FirstOrDefault(profile => profile.ClipboardEnable)
                ?? dataProfiles.FirstOrDefault();
        }

        /// <summary>
        /// Every extension of the file profiles, once each.
        /// </summary>
        public static IEnumerable<string> GetAllExtensions(DataProfileCollection dataProfiles)
        {
            return dataProfiles.Where(profile => profile.FileEnable).SelectMany(profile => profile.Extensions).Distinct().ToList();
        }

        /// <summary>
        /// The profiles that have file extensions: the file profiles, or every profile with
        /// bIncludeDisabled.
        /// </summary>
        public static IEnumerable<DataProfile> GetAllExtensionProfiles(DataProfileCollection dataProfiles, bool bIncludeDisabled)
        {
            return dataProfiles.Where(profile => (bIncludeDisabled || profile.FileEnable) && profile.Extensions.Length > 0).ToList();
        }

        /// <summary>
        /// Replaces the list with the default profiles: comma separated (csv), tab separated (tsv,
        /// tab) and semicolon separated (txt).
        /// </summary>
        public static void ResetDefaults(DataProfileCollection dataProfiles)
        {
            dataProfiles.SetFromCopy(new[]
            {
                new DataProfile() { Name = "CSV", FieldOpen = "\"", FieldClose = "\"", FieldSeparate = ",", FileExtensions = "csv", ClipboardEnable = true, ClipboardDefault = LocalListSeparator == "," },
                new DataProfile() { Name = "Tab Separated", FieldOpen = "\"", FieldClose = "\"", FieldSeparate = "Tab", FileExtensions = "tsv;tab", ClipboardEnable = true, ClipboardDefault = LocalListSeparator != "," },
                new DataProfile() { Name = "Semicolon Separated", FieldOpen = "\"", FieldClose = "\"", FieldSeparate = ";", FileExtensions = "txt" },
            });
        }
    }
}
