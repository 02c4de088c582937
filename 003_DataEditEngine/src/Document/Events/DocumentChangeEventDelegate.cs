/*
 * Handler signature for document change events, given the sending document.
 */
namespace DataEdit.Engine.Document.Events
{
    public delegate void DocumentChangeEventDelegate(DataDocument sender, DocumentChangeEventArgs args);
}
