using System;
using System.IO;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.SourceContainer.Model
{
    /// <summary>A web resource an HTTP source reads: its URL, and the item name (none: the last part of the URL's path).</summary>
    public class WebResource : JobRuleItem
    {
        private String _url;
        private String _name;

        public String URL
        {
            get => _url;
            set => SetProperty(ref _url, value);
        }

        public String Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public String ItemName(String url)
        {
            if (!String.IsNullOrWhiteSpace(Name))
            {
                return Name;
            }
            String name = Uri.TryCreate(url, UriKind.Absolute, out Uri uri) ? Path.GetFileName(uri.AbsolutePath) : Path.GetFileName(url);
            return String.IsNullOrEmpty(name) ? (uri?.Host ?? "resource") : name;
        }
    }
}
