/*
 * Pads each cell to at least Length characters with one pad character, on the left for Start and
 * on the right otherwise.
 */
using System;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>Pads each cell shorter than Length with PadCharacter, at the start or end.</summary>
    public class RuleOperationCell_TextPad : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellTextPad;

        public Int32 Length { get; set; } = 10;

        public String PadCharacter { get; set; } = " ";

        public TextPosition Position { get; set; }

        public override String Process(String value, CellContext context)
        {
            // Only the first character of PadCharacter counts; a null or empty PadCharacter gives
            // a space.
            Char pad = String.IsNullOrEmpty(PadCharacter) ? ' ' : PadCharacter[0];
            // A value of Length or more characters is left unchanged; with Length 10, "abc" at
            // Start becomes seven pad characters followed by "abc".
            return Position == TextPosition.Start ? value.PadLeft(Length, pad) : value.PadRight(Length, pad);
        }
    }
}
