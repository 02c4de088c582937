using System;
using System.Text;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.Encrypt.Hash.FNV;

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

        /// <summary>
        /// The pair's number, the same each time the same source and target are listed (a 64 bit
        /// FNV-1a hash of their IDs), so a choice can be found again after a refresh.
        /// </summary>
        public Int64 ID => BitConverter.ToInt64(new FNV1a(64).ComputeHash(Encoding.UTF8.GetBytes((Source?.ID ?? String.Empty) + ">" + (Target?.ID ?? String.Empty))), 0);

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
