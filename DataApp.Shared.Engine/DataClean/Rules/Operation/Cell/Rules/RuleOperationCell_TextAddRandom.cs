/*
 * Builds a string of Length characters, each drawn with the context's Random from Characters, and
 * joins it to the cell before or after its value.
 */
using System;
using System.Text;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>Adds Length random characters taken from Characters at the start or end of each cell.</summary>
    public class RuleOperationCell_TextAddRandom : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellTextAddRandom;

        public Int32 Length { get; set; } = 8;

        public String Characters { get; set; } = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        public TextPosition Position { get; set; }

        public override String Process(String value, CellContext context)
        {
            // A null or empty Characters falls back to digits, so indexing never meets an empty
            // string.
            String characters = String.IsNullOrEmpty(Characters) ? "0123456789" : Characters;
            StringBuilder text = new StringBuilder(Length);
            for (Int32 i = 0; i < Length; i++)
            {
                text.Append(characters[context.Random.Next(characters.Length)]);
            }
            // Position defaults to End, the enum's zero value, so random text goes after the value
            // unless Start is set.
            return Position == TextPosition.Start ? text + value : value + text;
        }
    }
}
