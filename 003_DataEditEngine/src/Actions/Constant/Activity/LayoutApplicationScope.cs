/*
 * How far a layout is applied: one view, one document or all documents.
 */
namespace DataEdit.Engine.Actions.Constant.Activity
{
    public enum LayoutApplicationScope
    {
        View,
        Document,
        AllDocuments
    }
}
