using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WelmeLio.Core.Collections.List.Indexed;
using WelmeLio.Core.Text.SerialObject.SerialJSON;

namespace DataApp.Shared.Engine.FormatList
{
    /// <summary>
    /// The list of data profiles, saved to and loaded from a JSON file.
    /// </summary>
    public class DataProfileCollection : SyncableIndexedNotify<DataProfile>
    {
        public static DataProfileCollection FromFile(string fileName)
        {
            using (TextReader textReader = new StreamReader(fileName, Encoding.UTF8, true))
            {
                return JSON.DecodeFrom<DataProfileCollection>(textReader);
            }
        }

        /// <summary>
        /// Writes the profiles to fileName; with bValidOnly only the valid ones are written.
        /// </summary>
        public static void ToFile(DataProfileCollection dataProfiles, string fileName, bool bValidOnly)
        {
            List<DataProfile> profiles = bValidOnly ? dataProfiles.ValidSeparatorFormats().ToList() : dataProfiles.ToList();
            using (TextWriter textWriter = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                JSON.EncodeTo(profiles, textWriter);
            }
        }

        /// <summary>
        /// Copies of the profiles that are valid.
        /// </summary>
        public IEnumerable<DataProfile> ValidSeparatorFormats()
        {
            return this.Where(profile => profile.IsValid()).Select(profile => new DataProfile(profile)).ToList();
        }

        /// <summary>
        /// Replaces the whole list with the given profiles.
        /// </summary>
        public void SetFromCopy(IEnumerable<DataProfile> profiles)
        {
            List<DataProfile> newProfiles = profiles.ToList();
            Clear();
            foreach (DataProfile profile in newProfiles)
            {
                Add(profile);
            }
        }

        /// <summary>
        /// Inserts a new profile at index, named baseName or, if that is taken, baseName with the
        /// next free number ("CSV 2").
        /// </summary>
        public DataProfile InsertNextName(int index, string baseName)
        {
            string name = baseName;
            for (int number = 2; this.Any(profile => string.Equals(profile.Name, name, System.StringComparison.CurrentCultureIgnoreCase)); number++)
            {
                name = $"{baseName} {number}";
            }
            DataProfile dataProfile = new DataProfile() { Name = name };
            Insert(System.Math.Min(index, Count), dataProfile);
            return dataProfile;
        }

        /// <summary>
        /// Marks the list as unchanged.
        /// </summary>
        public void ResetChanged()
        {
            ChangeCountReset();
        }
    }
}
