using System.Runtime.InteropServices;

namespace MSHTML
{
    /// <summary>
    /// The document selection returned by <see cref="IHTMLDocument2.selection"/>. None of its
    /// members are called, so only its identity is declared.
    /// </summary>
    [ComImport]
    [Guid("3050F25A-98B5-11CF-BB82-00AA00BDCE0B")]
    [TypeIdentifier]
    public interface IHTMLSelectionObject
    {
    }
}
