/*
 * Refers to a Cleaner stored in a separate file named by FileName. It can run only when that name
 * is not null, empty or whitespace.
 */
using System;

namespace DataStream.Engine.Job.CleanerManagement
{
    /// <summary>A Cleaner kept in a .dataclean file of its own.</summary>
    public class CleanerReferenceExternal : CleanerReference
    {
        private String _fileName;

        public new String FileName
        {
            get => _fileName;
            set => SetProperty(ref _fileName, value);
        }

        public override Boolean CanExecute()
        {
            return !String.IsNullOrWhiteSpace(FileName);
        }

        protected override String ReferenceFileName()
        {
            return FileName;
        }
    }
}
