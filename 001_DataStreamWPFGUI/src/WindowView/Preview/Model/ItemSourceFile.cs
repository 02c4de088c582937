/*
 * Wraps a file preview, keyed by a long, with four selection indexes: source container, source
 * profile, output container and output format. Each index starts at 0, is nullable, and is set
 * through SetAndNotify.
 */
using WelmeLio.Core.MVVM.ViewModel.BoundTypesSync;
using DataApp.Shared.Engine.Exchange.Model;

namespace DataStream.WPFGUI.WindowView.Preview.Model
{
    public class ItemSourceFile : ItemSelectSync<long, FileCleanPreview>
    {
        private int? _sourceContainerIndex = 0;
        private int? _sourceProfileIndex = 0;
        private int? _outputContainerIndex = 0;
        /// <summary>
        /// Backs OutputFormatIndex.
        /// </summary>
        private int? _outputFomratIndex = 0;

        /// <summary>
        /// The preview is handed to the base selectable item unchanged.
        /// </summary>
        public ItemSourceFile(FileCleanPreview ruleSet)
            : base(ruleSet) { }


        public int? SourceContainerIndex
        {
            get { return _sourceContainerIndex; }
            set
            {
                SetAndNotify(ref _sourceContainerIndex, value);
            }
        }
        public int? SourceProfileIndex
        {
            get { return _sourceProfileIndex; }
            set
            {
                SetAndNotify(ref _sourceProfileIndex, value);
            }
        }

        public int? OutputContainerIndex
        {
            get { return _outputContainerIndex; }
            set
            {
                SetAndNotify(ref _outputContainerIndex, value);
            }
        }

        public int? OutputFormatIndex
        {
            get { return _outputFomratIndex; }
            set
            {
                SetAndNotify(ref _outputFomratIndex, value);
            }
        }
    }
}
