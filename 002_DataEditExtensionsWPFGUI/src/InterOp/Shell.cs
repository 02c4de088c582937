/*
 * Wraps the Windows shell change-notification call so callers can announce that file associations
 * have changed.
 */
using System;
using System.Runtime.InteropServices;

namespace DataEdit.Extensions.WPFGUI.InterOp;

internal class Shell
{
	internal const int SHCNE_ASSOCCHANGED = 0x8000000;
	internal const int SHCNF_FLUSH = 0x1000;

	/// <summary>
	/// With SHCNF_FLUSH, the call returns only after the shell has processed the notification.
	/// </summary>
	[DllImport("Shell32.dll", EntryPoint = "SHChangeNotify")]
	internal static extern int SHChangeNotify(int eventId, int flags, IntPtr item1, IntPtr item2);
}
