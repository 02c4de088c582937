/*
 * Edit scope that can also span all documents.
 */
namespace DataEdit.Engine.Actions.Constant.Activity
{
    public enum EditScopeMulti
    {
        Document,
        Selection,
        AllDocuments
    }
}
