// Replacement for the framework's Excel automation helper (WelmeLio.Windows.COMWrapper); called members only.
using System;
using Microsoft.Win32;

namespace WelmeLio.Windows.COMWrapper.Excel.Common
{
    public static class ExcelMacro
    {
        /// <summary>
        /// True when Excel is registered on this machine (its automation class is known to the
        /// system); false elsewhere, and on systems without a registry.
        /// </summary>
        public static bool IsAvailable()
        {
            if (!OperatingSystem.IsWindows())
            {
                return false;
            }

            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("Excel.Application"))
            {
                return key != null;
            }
        }
    }
}
