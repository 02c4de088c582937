/*
 * Choice for missing lookups: leave the value or use a default.
 */
namespace DataEdit.Engine.Actions.Constant.Activity
{
    public enum LookupMissing
    {
        Leave,
        Default
    }
}
