// Replacement for the framework's command line parser (WelmeLio.ApplicationCore.Boot); called members only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelmeLio.ApplicationCore.Boot.Local
{
    /// <summary>
    /// The program's arguments: "/name:value" (or "/name=value", or "/name" alone) are options,
    /// everything else (also an absolute path) is an entry (such as a file to open), in order. Option names ignore case.
    /// </summary>
    public class CommandLineParsed
    {
        private readonly List<String> _entries = new List<String>();
        private readonly List<KeyValuePair<String, String>> _options = new List<KeyValuePair<String, String>>();

        public CommandLineParsed(String[] args)
        {
            foreach (String arg in args ?? new String[0])
            {
                Int32 split = arg.IndexOfAny(new[] { ':', '=' }, Math.Min(1, arg.Length));
                String name = arg.Length < 2 ? String.Empty : (split < 0 ? arg.Substring(1) : arg.Substring(1, split - 1));
                // An absolute path such as "/data/job.datajob" is an entry: option names hold no path separator.
                if (arg.Length > 1 && arg[0] == '/' && name.Length > 0 && name.IndexOfAny(new[] { '/', '\\' }) < 0)
                {
                    String value = split < 0 ? String.Empty : arg.Substring(split + 1);
                    _options.Add(new KeyValuePair<String, String>(name, value));
                }
                else
                {
                    _entries.Add(arg);
                }
            }
        }

        public List<String> Entries => _entries;

        public Int32 OptionCount => _options.Count;

        public Boolean HasOption(String name)
        {
            return _options.Any(o => String.Equals(o.Key, name, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerable<KeyValuePair<String, String>> AllOptions()
        {
            return _options;
        }
    }
}
