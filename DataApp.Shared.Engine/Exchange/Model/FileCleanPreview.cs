using System;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;

namespace DataApp.Shared.Engine.Exchange.Model
{
    /// <summary>A source and the target it would be written to (target null when it has none), for listing.</summary>
    public class FileCleanPreview
    {
        public FileCleanPreview(ISourceDescriptor source, ITargetDescriptor target)
        {
            Source = source;
            Target = target;
            Created = DateTime.Now;
        }

        public String ID => (Source?.ID ?? String.Empty) + ">" + (Target?.ID ?? String.Empty);

        public ISourceDescriptor Source { get; }

        public ITargetDescriptor Target { get; }

        public String SourceName => Source?.Name;

        public String SourceLocation => Source?.Location;

        public String TargetName => Target?.Name;

        public String TargetLocation => Target?.Location;

        /// <summary>When it was made: a pair listed again has a new stamp, though its ID is the same.</summary>
        public DateTime Created { get; private set; }

        /// <summary>A copy with the same ID and stamp.</summary>
        public FileCleanPreview Clone()
        {
            return (FileCleanPreview)MemberwiseClone();
        }

        /// <summary>Set by FileCleanConflictCheck when another source writes the same target.</summary>
        public Boolean Conflict { get; set; }
    }
}
