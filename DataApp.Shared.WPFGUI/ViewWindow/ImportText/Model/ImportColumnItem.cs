using WelmeLio.Core.Common;

namespace DataApp.Shared.WPFGUI.ViewWindow.ImportText.Model
{
    /// <summary>
    /// One column of the imported source: the target column it fills and whether it is a key of
    /// the join.
    /// </summary>
    public class ImportColumnItem : NotificationObject
    {
        private int _targetIndex;
        private bool _isKey;

        public ImportColumnItem(int sourceIndex, string sourceName, int targetIndex)
        {
            SourceIndex = sourceIndex;
            SourceName = sourceName;
            _targetIndex = targetIndex;
        }

        public int SourceIndex { get; }

        public string SourceName { get; }

        /// <summary>The index of the target column filled; -1 when the column is not imported.</summary>
        public int TargetIndex
        {
            get => _targetIndex;
            set => SetAndNotify(ref _targetIndex, value);
        }

        public bool IsKey
        {
            get => _isKey;
            set => SetAndNotify(ref _isKey, value);
        }
    }
}
