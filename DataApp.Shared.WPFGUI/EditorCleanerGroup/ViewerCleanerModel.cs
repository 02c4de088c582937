using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.WPFGUI.Model;
using WelmeLio.Core.Common;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup
{
    /// <summary>
    /// A read-only view of the rules of a held cleaner; the holder hands it the handle and asks it
    /// to refresh when the cleaner is replaced.
    /// </summary>
    public class ViewerCleanerModel : NotificationObject
    {
        private OpenCleanerHandle _cleanerHandle;

        /// <summary>
        /// The handle on the cleaner shown; the viewer owns it and disposes the one it replaces
        /// (the job's Cleaner panels set null when they close), so the cache drops a cleaner no
        /// one shows and opens it afresh from the job or file next time.
        /// </summary>
        public OpenCleanerHandle CleanerHandle
        {
            get => _cleanerHandle;
            set
            {
                if (!ReferenceEquals(_cleanerHandle, value))
                {
                    _cleanerHandle?.Dispose();
                    _cleanerHandle = value;
                    RefreshCleaner();
                }
            }
        }

        public bool HaveCleaner => _cleanerHandle?.DataCleaner != null;

        public string Name => _cleanerHandle?.DataCleaner?.Name ?? string.Empty;

        /// <summary>
        /// The rules of the cleaner in the order they run: row selectors, then cell rules.
        /// </summary>
        public IReadOnlyList<CleanRule_Base> Rules
        {
            get
            {
                var dataCleaner = _cleanerHandle?.DataCleaner;
                if (dataCleaner == null) return new List<CleanRule_Base>();

                return dataCleaner.RowSelectors.Cast<CleanRule_Base>().Concat(dataCleaner.CellOperators).ToList();
            }
        }

        /// <summary>
        /// Tells the bindings that the cleaner, or what it holds, has changed.
        /// </summary>
        public void RefreshCleaner()
        {
            RaisePropertyChanged(nameof(CleanerHandle));
            RaisePropertyChanged(nameof(HaveCleaner));
            RaisePropertyChanged(nameof(Name));
            RaisePropertyChanged(nameof(Rules));
        }
    }
}
