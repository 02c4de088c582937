/*
 * Embedded COM interop view of an MSHTML element, giving its tag name as a BSTR and its parent as
 * an interface, so callers can walk upward through parentElement.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MSHTML
{
    [ComImport]
    [Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B")]
    [TypeIdentifier]
    public interface IHTMLElement
    {
        [DispId(-2147417108)]
        string tagName
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(-2147417108)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(-2147418104)]
        IHTMLElement parentElement
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(-2147418104)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
