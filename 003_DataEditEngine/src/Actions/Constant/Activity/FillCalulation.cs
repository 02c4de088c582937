/*
 * Kinds of calculation used by a fill: text length, word or character count.
 */
namespace DataEdit.Engine.Actions.Constant.Activity
{
    public enum FillCalulation
    {
        TextLength,
        WordCount,
        CharacterCount
    }
}
