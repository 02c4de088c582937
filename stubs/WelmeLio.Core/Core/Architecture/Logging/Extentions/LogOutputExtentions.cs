// Replacement for the framework's log helpers (WelmeLio.Core); called members only.
using System;
using WelmeLio.Core.Architecture.Logging.Components;

namespace WelmeLio.Core.Architecture.Logging.Extentions
{
    public static class LogOutputExtentions
    {
        public static void WriteWarning(this LogOutput output, String category, String message)
        {
            output.Write(MessageType.Warning, category, null, message, null);
        }
    }
}
