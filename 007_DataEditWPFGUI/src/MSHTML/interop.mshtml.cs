/*
 * Declares the few MSHTML COM types the program uses, matched by type identity to the MSHTML type
 * library rather than to an interop assembly. The two delegates handle document click and
 * context-menu events, each receiving an event object whose srcElement is the element that fired.
 * From an IHTMLElement, tagName and parentElement let a handler read the tag and walk up through
 * its ancestors, and each DispId ties a property to its COM dispatch member.
 */
namespace MSHTML
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [TypeIdentifier("3050f1c5-98b5-11cf-bb82-00aa00bdce0b", "mshtml.HTMLDocumentEvents2_onclickEventHandler")]
    public delegate bool HTMLDocumentEvents2_onclickEventHandler([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);

    [TypeIdentifier("3050f1c5-98b5-11cf-bb82-00aa00bdce0b", "mshtml.HTMLDocumentEvents2_oncontextmenuEventHandler")]
    public delegate bool HTMLDocumentEvents2_oncontextmenuEventHandler([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);

    [ComImport, Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B"), TypeIdentifier]
    public interface IHTMLElement
    {
        [DispId(-2147417108)]
        string tagName { [MethodImpl(MethodImplOptions.InternalCall), DispId(-2147417108)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(-2147418104)]
        IHTMLElement parentElement { [MethodImpl(MethodImplOptions.InternalCall), DispId(-2147418104)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("3050F32D-98B5-11CF-BB82-00AA00BDCE0B"), TypeIdentifier]
    public interface IHTMLEventObj
    {
        [DispId(0x3e9)]
        IHTMLElement srcElement { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3e9)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
