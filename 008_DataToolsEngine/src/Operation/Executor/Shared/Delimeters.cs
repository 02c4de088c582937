/*
 * Holds the four delimiter characters (field open, field close, separator and escape), copied from
 * a DelimitersRule at construction and exposed only through getters; the internal constructor
 * limits subclasses to this assembly and its friend assemblies.
 */
using DataTools.Engine.Operation.Definition.Shared;
using WelmeLio.Core.TextTable.Shared;

namespace DataTools.Engine.Operation.Executor.Shared
{
    public abstract class Delimeters
    {
        private char _fieldOpen;
        private char _fieldClose;
        private char _fieldSeparate;
        private char _escapeCharacter;

        internal Delimeters(DelimitersRule delimetersCopy)
        {
            _fieldOpen = delimetersCopy.FieldOpenChar;
            _fieldClose = delimetersCopy.FieldCloseChar;
            _fieldSeparate = delimetersCopy.FieldSeparateChar;
            _escapeCharacter = delimetersCopy.EscapeCharacterChar;
        }
        public char FieldOpen => _fieldOpen;
        public char FieldClose => _fieldClose;
        public char FieldSeparate => _fieldSeparate;
        public char EscapeCharacterChar => _escapeCharacter;

        /// <summary>
        /// Each call builds a separate DelimeterSet from the four stored characters, so changing
        /// the result does not affect this object.
        /// </summary>
        public DelimeterSet ToTokenSet()
        {
            return new DelimeterSet()
            {
                FieldOpen = _fieldOpen,
                FieldClose = _fieldClose,
                FieldSeparate = _fieldSeparate,
                EscapeCharacter = _escapeCharacter
            };
        }
    }
}
