// Replacement for the framework's MurmurHash3 (WelmeLio.Core.Encrypt.Hash); hands on to the HashDepot package.
using System;

namespace WelmeLio.Core.Encrypt.Hash.Murmmur
{
    /// <summary>
    /// MurmurHash3 of 32 or 128 bits (x64 flavour for 128), seed 0.
    /// </summary>
    public class MurmurHash3
    {
        private readonly int _hashSize;

        public MurmurHash3(int hashSize)
        {
            if (hashSize != 32 && hashSize != 128)
                throw new ArgumentOutOfRangeException(nameof(hashSize), "MurmurHash3 has 32 or 128 bits");
            _hashSize = hashSize;
        }

        public byte[] ComputeHash(byte[] buffer)
        {
            if (_hashSize == 32)
                return BitConverter.GetBytes(HashDepot.MurmurHash3.Hash32(buffer, 0));
            return HashDepot.MurmurHash3.Hash128(buffer, 0);
        }
    }
}
