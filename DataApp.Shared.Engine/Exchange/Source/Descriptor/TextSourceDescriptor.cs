/*
 * Base for sources whose item is text. It keeps the text profile and opens readers that decode the
 * container's stream with the profile's encoding. Preview and separator detection use it to read
 * lines without touching the main reader.
 */
using System;
using System.IO;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Source.SourceReader;

namespace DataApp.Shared.Engine.Exchange.Source.Descriptor
{
    /// <summary>A source whose item is text read with a text profile.</summary>
    public abstract class TextSourceDescriptor : SourceDescriptorBase, ISourceDescriptorText
    {
        protected TextSourceDescriptor(ISourceContainerDescriptor container, TextSourceInstance instance, String location, String name)
            : base(container, location, name)
        {
            TextInstance = instance;
        }

        protected TextSourceInstance TextInstance { get; }

        public override ISourceInstanceDescriptor GetInstance() => TextInstance;

        /// <summary>
        /// Each call opens a new stream, and the caller must dispose the returned reader.
        /// </summary>
        public ITextReader CreateReader()
        {
            return new ReaderText_Stream(OpenStream(), TextInstance.Encoding, TextInstance.EncodingSpecific);
        }

        /// <summary>The first line after the skipped ones, read through a reader of its own.</summary>
        public String PeekFirstLine(Int32 linesToSkip)
        {
            // The reader is separate from any reader already open and is disposed here. Example:
            // linesToSkip 2 returns the third line. A shorter item returns null, and 0 or a
            // negative count returns the first line.
            using (ITextReader reader = CreateReader())
            {
                String line = reader.Reader.ReadLine();
                for (Int32 i = 0; i < linesToSkip && line != null; i++)
                {
                    line = reader.Reader.ReadLine();
                }
                return line;
            }
        }
    }
}
