/*
 * Shared constants: a 65536-byte stream buffer size (char.MaxValue + 1) and both path separator
 * characters.
 */
using System.IO;

namespace DataEdit.Engine.DataLocation.Constant
{
    public static class Common
    {
        public const int    BUFFER_SIZE     = char.MaxValue + 1; 

        public static char[] PathSeparators = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
    }
}
