/*
 * Parts of a file path a caller can ask for, or None.
 */
namespace DataEdit.Engine.Document.Constant
{
    public enum PathPart
    {
        None,
        Path,
        Name,
        Full,
    }
}
