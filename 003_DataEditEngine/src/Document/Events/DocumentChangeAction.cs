/*
 * Kinds of change reported for documents: added, changed, removed or moved.
 */
namespace DataEdit.Engine.Document.Events
{
    public enum DocumentChangeAction
    {
        Added,
        Changed,
        Removed,
        Moved
    }
}
