using System;

namespace DataStream.Engine.Job.Rules.Model
{
    /// <summary>Which items of its container a profile reads: a name filter such as "*.csv" (";" between several).</summary>
    public class FileSource : RuleModel_Base
    {
        private String _fileFilter = "*.*";

        public String FileFilter
        {
            get => _fileFilter;
            set => SetProperty(ref _fileFilter, value);
        }

        /// <summary>Whether an item name matches the filter (ignoring case; "*" and "?" wildcards).</summary>
        public Boolean Matches(String name)
        {
            String filter = String.IsNullOrWhiteSpace(FileFilter) ? "*.*" : FileFilter;
            foreach (String pattern in filter.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                String trimmed = pattern.Trim();
                if (trimmed == "*.*" || System.IO.Enumeration.FileSystemName.MatchesSimpleExpression(trimmed, name, true))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
