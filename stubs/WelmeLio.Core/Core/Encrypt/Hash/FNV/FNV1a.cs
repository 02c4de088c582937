// Replacement for the framework's FNV-1a hash (WelmeLio.Core.Encrypt.Hash); hands on to the HashDepot package.
using System;

namespace WelmeLio.Core.Encrypt.Hash.FNV
{
    /// <summary>
    /// FNV-1a of 32 or 64 bits; the hash comes back as its bytes in machine order.
    /// </summary>
    public class FNV1a
    {
        private readonly int _hashSize;

        public FNV1a(int hashSize)
        {
            if (hashSize != 32 && hashSize != 64)
                throw new ArgumentOutOfRangeException(nameof(hashSize), "FNV-1a has 32 or 64 bits");
            _hashSize = hashSize;
        }

        public byte[] ComputeHash(byte[] buffer)
        {
            if (_hashSize == 32)
                return BitConverter.GetBytes(HashDepot.Fnv1a.Hash32(buffer));
            return BitConverter.GetBytes(HashDepot.Fnv1a.Hash64(buffer));
        }
    }
}
