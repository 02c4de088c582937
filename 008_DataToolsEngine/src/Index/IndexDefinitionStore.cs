/*
 * Extends the index settings with a source file name and a source descriptor, which the stored
 * index builders read through their definition.
 */
using DataApp.Shared.Engine.Exchange.Source.Interface;
using System.IO;

namespace DataTools.Engine.Index
{
    public class IndexDefinitionStore : IndexDefinition
    {
        private string _fileNameSource = string.Empty;
        private ISourceDescriptor _sourceDescriptor;

        public IndexDefinitionStore()
        {
        }
        /// <summary>
        /// Copies the descriptor reference, so both definitions share one descriptor.
        /// </summary>
        public IndexDefinitionStore(IndexDefinitionStore indexDefinition): base(indexDefinition)
        {
            _fileNameSource = indexDefinition._fileNameSource;
            _sourceDescriptor = indexDefinition._sourceDescriptor;
        }

        public string FileNameSource
        {
            get { return _fileNameSource; }
            // Null is stored as an empty string, so the getter never returns null.
            set { _fileNameSource = string.IsNullOrEmpty(value) ? string.Empty : value; }
        }
        public ISourceDescriptor SourceDescriptor
        {
            get { return _sourceDescriptor; }
            set { _sourceDescriptor = value; }
        }

        /// <summary>
        /// Also requires a non-empty file name, a file that exists on disk when called, and a
        /// descriptor; the existence check touches the file system on every call.
        /// </summary>
        public override bool CanExecute()
        {
            if(!base.CanExecute())
                return false;

            if (string.IsNullOrEmpty(_fileNameSource) || !File.Exists(_fileNameSource) || _sourceDescriptor == null)
                return false;

            return true;
        }

        /// <summary>
        /// Overridden so that cloning through an IndexDefinition reference keeps the file name and
        /// descriptor.
        /// </summary>
        public override IndexDefinition Clone()
        {
            return new IndexDefinitionStore(this);
        }
    }
}
