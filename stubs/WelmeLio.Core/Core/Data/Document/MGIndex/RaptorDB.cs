// Replacement for the framework's on-disk key store (WelmeLio.Core.Data.Document.MGIndex); called members only.
using System;
using System.Collections.Generic;
using System.IO;

namespace WelmeLio.Core.Data.Document.MGIndex
{
    /// <summary>
    /// A key to byte[] store kept in one file (Guid keys, as its callers use). Each Set appends the key, the length and the bytes to
    /// the file; only the file offset of each key's latest value is held in memory. Open reads the
    /// offsets of an existing file back, so a store can be closed and opened again.
    /// </summary>
    public class RaptorDB<T> : IDisposable
    {
        private readonly FileStream _file;
        private readonly BinaryReader _reader;
        private readonly BinaryWriter _writer;
        private readonly Dictionary<T, long> _offsets = new Dictionary<T, long>();

        private RaptorDB(string fileName)
        {
            _file = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
            _reader = new BinaryReader(_file);
            _writer = new BinaryWriter(_file);
            LoadOffsets();
        }

        /// <summary>
        /// Opens the store in fileName, creating the file if there is none. Every value written stays
        /// in the file and Get reads the latest one for a key, so the store never holds duplicate
        /// keys whatever allowDuplicateKeys says.
        /// </summary>
        public static RaptorDB<T> Open(string fileName, bool allowDuplicateKeys)
        {
            return new RaptorDB<T>(fileName);
        }

        public bool Contains(T key)
        {
            return _offsets.ContainsKey(key);
        }

        public bool Get(T key, out byte[] value)
        {
            if (_offsets.TryGetValue(key, out long offset))
            {
                _file.Position = offset;
                int length = _reader.ReadInt32();
                value = _reader.ReadBytes(length);
                return true;
            }
            value = null;
            return false;
        }

        public void Set(T key, byte[] value)
        {
            _file.Position = _file.Length;
            WriteKey(key);
            long offset = _file.Position;
            _writer.Write(value.Length);
            _writer.Write(value);
            _writer.Flush();
            _offsets[key] = offset;
        }

        public void Dispose()
        {
            _writer.Flush();
            _file.Dispose();
        }

        private void LoadOffsets()
        {
            _file.Position = 0;
            while (_file.Position < _file.Length)
            {
                T key = ReadKey();
                long offset = _file.Position;
                int length = _reader.ReadInt32();
                _file.Position += length;
                _offsets[key] = offset;
            }
        }

        private void WriteKey(T key)
        {
            if (key is not Guid guidKey)
                throw new NotSupportedException($"Key type {typeof(T).Name} is not supported");
            _writer.Write(guidKey.ToByteArray());
        }

        private T ReadKey()
        {
            object key = new Guid(_reader.ReadBytes(16));
            return (T)key;
        }
    }
}
