/*
 * Embedded COM interop view of the MSHTML document, matched to the interop type by its Guid
 * through TypeIdentifier. It exposes the current selection and the queryCommandEnabled and
 * execCommand editing commands, whose command IDs travel as BSTR strings.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MSHTML
{
    [
        ComImport,
        Guid("332C4425-26CB-11D0-B483-00C04FD90119"),
        TypeIdentifier,
    ]
    public interface IHTMLDocument2 : IHTMLDocument
    {
        [DispId(1017)]
        IHTMLSelectionObject selection
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1017)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1060)]
        bool queryCommandEnabled([In][MarshalAs(UnmanagedType.BStr)] string cmdID);

        /// <summary>
        /// showUI defaults to false, and value may be omitted and is passed as a VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1065)]
        bool execCommand(
            [In][MarshalAs(UnmanagedType.BStr)] string cmdID,
            [In][Optional, DefaultParameterValue(false)] bool showUI,
            [In][Optional][MarshalAs(UnmanagedType.Struct)] object value);
    }
}
