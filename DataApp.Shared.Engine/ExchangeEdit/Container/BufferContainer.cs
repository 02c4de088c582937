using System.IO;
using System.Text;

using DataApp.Shared.Engine.ExchangeEdit.Interface;

namespace DataApp.Shared.Engine.ExchangeEdit.Container
{
    /// <summary>
    /// A table held in memory; once written, BufferText gives it back as text.
    /// </summary>
    public class BufferContainer : IContainer
    {
        private byte[] _buffer;

        public BufferContainer()
        {
            _buffer = new byte[0];
        }

        public BufferContainer(string text)
        {
            _buffer = new UTF8Encoding(false).GetBytes(text ?? string.Empty);
        }

        public string Name => string.Empty;

        /// <summary>
        /// The written bytes decoded as text (a byte order mark is honoured).
        /// </summary>
        public string BufferText
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(_buffer), Encoding.UTF8, true))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public Stream OpenRead()
        {
            return new MemoryStream(_buffer, false);
        }

        public Stream OpenWrite()
        {
            return new BufferStream(this);
        }

        /// <summary>
        /// Keeps what is written in the container once it is closed.
        /// </summary>
        private class BufferStream : MemoryStream
        {
            private readonly BufferContainer _owner;

            public BufferStream(BufferContainer owner)
            {
                _owner = owner;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    _owner._buffer = ToArray();
                }
                base.Dispose(disposing);
            }
        }
    }
}
