/*
 * COM interop delegates for MSHTML document context-menu and click events, matched to the interop
 * types by the GUID and name given to TypeIdentifier. Each receives the event object marshalled as
 * a COM interface and returns a bool.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MSHTML
{
    [
        TypeIdentifier(
            "3050f1c5-98b5-11cf-bb82-00aa00bdce0b",
            "MSHTML.HTMLDocumentEvents2_oncontextmenuEventHandler")
    ]
    public delegate bool HTMLDocumentEvents2_oncontextmenuEventHandler(
        [In][MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);

    [
        TypeIdentifier(
            "3050f1c5-98b5-11cf-bb82-00aa00bdce0b",
            "MSHTML.HTMLDocumentEvents2_onclickEventHandler")
    ]
    public delegate bool HTMLDocumentEvents2_onclickEventHandler(
        [In][MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
}
