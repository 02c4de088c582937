using System.Runtime.InteropServices;

namespace MSHTML
{
    /// <summary>
    /// The base document interface that <see cref="IHTMLDocument2"/> extends. None of its members
    /// are called, so only its identity is declared.
    /// </summary>
    [ComImport]
    [Guid("626FC520-A41E-11CF-A731-00A0C9082637")]
    [TypeIdentifier]
    public interface IHTMLDocument
    {
    }
}
