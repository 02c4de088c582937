/*
 * Holds what every command reports about itself after running: a RefreshFlags bit set, an
 * activation area, and a result message and level. Each bool property reads or writes a single bit
 * of the shared _refreshFlags field, so setting one leaves the others as they were. The
 * RefreshFlags property reads or replaces the whole set at once. All setters are protected, so
 * only the command itself can change these values.
 */
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;

namespace DataEdit.Engine.Actions.Direct.Shared
{
    public abstract class CmdActionBase : ICommandAction
    {
        /// <summary>
        /// Starts empty, so a command requests no refresh until it sets one of the properties.
        /// </summary>
        private RefreshFlags _refreshFlags = RefreshFlags.None;
        /// <summary>
        /// Grid stays the activation area unless a command sets ActivateArea.
        /// </summary>
        private ActivationArea _activationArea = ActivationArea.Grid;

        protected CmdActionBase()
        {
            ResultMessage = null;
            // The level stays Information and the message null until the command sets them.
            ResultLevel = MessageLevel.Information;
        }

        public abstract ActionCapture Execute(ActionContext context, object objParams);

        public bool StructureChange
        {
            get
            {
                // HasFlag checks the single StructureChange bit, so this is true whatever other
                // bits are also set.
                return _refreshFlags.HasFlag(RefreshFlags.StructureChange);
            }
            protected set
            {
                if (value)
                {
                    // OR adds the bit without touching the others. For example, None becomes
                    // StructureChange, and RefreshClipboard becomes RefreshClipboard plus
                    // StructureChange.
                    _refreshFlags |= RefreshFlags.StructureChange;
                }
                else
                {
                    // AND with the complement clears only this bit. StructureChange plus
                    // RefreshClipboard becomes RefreshClipboard.
                    _refreshFlags &= ~RefreshFlags.StructureChange;
                }
            }
        }

        public bool RefreshClipboard
        {
            get
            {
                return _refreshFlags.HasFlag(RefreshFlags.RefreshClipboard);
            }
            protected set
            {
                if (value)
                {
                    // Same bit pattern as StructureChange: OR sets the bit, and AND with the
                    // complement clears it.
                    _refreshFlags |= RefreshFlags.RefreshClipboard;
                }
                else
                {
                    _refreshFlags &= ~RefreshFlags.RefreshClipboard;
                }
            }
        }

        public bool RefreshConfiguration
        {
            get
            {
                return _refreshFlags.HasFlag(RefreshFlags.RefreshConfiguration);
            }
            protected set
            {
                if (value)
                {
                    // Sets or clears only the RefreshConfiguration bit, leaving the other requests
                    // intact.
                    _refreshFlags |= RefreshFlags.RefreshConfiguration;
                }
                else
                {
                    _refreshFlags &= ~RefreshFlags.RefreshConfiguration;
                }
            }
        }

        public bool CheckDocument
        {
            get
            {
                return _refreshFlags.HasFlag(RefreshFlags.CheckDocument);
            }
            protected set
            {
                if (value)
                {
                    // Sets or clears only the CheckDocument bit.
                    _refreshFlags |= RefreshFlags.CheckDocument;
                }
                else
                {
                    _refreshFlags &= ~RefreshFlags.CheckDocument;
                }
            }
        }

        public bool MemoryClean
        {
            get
            {
                return _refreshFlags.HasFlag(RefreshFlags.MemoryClean);
            }
            protected set
            {
                if (value)
                {
                    // Sets or clears only the MemoryClean bit.
                    _refreshFlags |= RefreshFlags.MemoryClean;
                }
                else
                {
                    _refreshFlags &= ~RefreshFlags.MemoryClean;
                }
            }
        }

        public ActivationArea ActivateArea
        {
            get
            {
                return _activationArea;
            }
            protected set
            {
                _activationArea = value;
            }
        }

        public RefreshFlags RefreshFlags
        {
            get
            {
                return _refreshFlags;
            }
            // Replaces the whole set, overriding anything set earlier through the bool properties.
            protected set
            {
                _refreshFlags = value;
            }
        }

        public string ResultMessage { get; protected set; }

        public MessageLevel ResultLevel { get; protected set; }
    }
}
