// Replacement for the framework's list confirmation message (WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages); called members only.
using System.Collections.Generic;

namespace WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages
{
    /// <summary>
    /// Asks the user to confirm an action on the listed items (Name is the caption): Proceed for
    /// yes, neither for no, Cancelled for cancel (offered with ShowCancel).
    /// </summary>
    public class MsgActionConfirmMultiple
    {
        public string Name { get; set; } = string.Empty;

        public string Message { get; set; } = string.Empty;

        public IEnumerable<string> Items { get; set; } = new string[0];

        public Constant.MessageIconType IconType { get; set; } = Constant.MessageIconType.Information;

        public bool ShowCancel { get; set; }

        public bool Proceed { get; set; }

        public bool Cancelled { get; set; }
    }
}
