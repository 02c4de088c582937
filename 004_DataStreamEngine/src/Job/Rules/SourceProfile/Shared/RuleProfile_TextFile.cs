using System;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataStream.Engine.Job.Rules.Model;
using WelmeLio.Core.Text.Helper.TextFile;

namespace DataStream.Engine.Job.Rules.SourceProfile.Shared
{
    /// <summary>A profile of text items: which items it reads (TextFile.FileFilter) and how their text is read.</summary>
    public abstract class RuleProfile_TextFile : RuleProfile_Base
    {
        public TextFileSource TextFile { get; set; } = new TextFileSource();

        public override Boolean Accepts(String name)
        {
            return TextFile.Matches(name);
        }

        /// <summary>Takes the program's default cell size.</summary>
        protected void ApplyDefaults(JobDefaultValues defaultValues)
        {
            TextFile.MaxCellSize = defaultValues.MaxCellSize * 1024;
        }

        /// <summary>Sets the instance's text settings from TextFile.</summary>
        protected TInstance Fill<TInstance>(TInstance instance) where TInstance : TextSourceInstance
        {
            instance.ProfileID = ID;
            instance.Encoding = TextFile.Encoding ?? TextFileEncoding.EncodingSupported.UTF8;
            instance.LinesToSkip = TextFile.LinesToSkip;
            instance.HasHeader = TextFile.HasHeader;
            instance.MaxCellSize = TextFile.MaxCellSize;
            return instance;
        }
    }
}
