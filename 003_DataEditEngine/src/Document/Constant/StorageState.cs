/*
 * Load and save states of a document's storage.
 */
namespace DataEdit.Engine.Document.Constant
{
    public enum StorageState
    {
        None,
        
        Loading,
        Opening,
        Saving,
        SaveFailed,
        Partial,
        Complete
    }
}
