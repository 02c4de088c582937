// Replacement for the framework's keyboard shortcut item (WelmeLio.Core.WPFGUI.Command.GestureStorage); called members only.
using System;
using System.Globalization;
using System.Windows.Input;
using WelmeLio.Core.Common;

namespace WelmeLio.Core.WPFGUI.Command.GestureStorage
{
    /// <summary>A keyboard shortcut: a key with its modifier keys. Two items are equal when both match.</summary>
    public class GestureItem : NotificationObject, IEquatable<GestureItem>
    {
        private Key _key;
        private ModifierKeys _modifiers;

        public GestureItem()
        {
        }

        public GestureItem(Key key, ModifierKeys modifiers)
        {
            _key = key;
            _modifiers = modifiers;
        }

        public GestureItem(GestureItem copy)
            : this(copy.Key, copy.Modifiers)
        {
        }

        public Key Key
        {
            get => _key;
            set
            {
                if (SetAndNotify(ref _key, value))
                {
                    RaisePropertyChanged(nameof(IsEmpty));
                    RaisePropertyChanged(nameof(KeyName));
                    RaisePropertyChanged(nameof(DisplayName));
                }
            }
        }

        public ModifierKeys Modifiers
        {
            get => _modifiers;
            set
            {
                if (SetAndNotify(ref _modifiers, value))
                {
                    RaisePropertyChanged(nameof(DisplayName));
                }
            }
        }

        /// <summary>The Shift modifier, as one flag of Modifiers.</summary>
        public bool ModifierShift
        {
            get => (_modifiers & ModifierKeys.Shift) != 0;
            set => Modifiers = value ? _modifiers | ModifierKeys.Shift : _modifiers & ~ModifierKeys.Shift;
        }

        /// <summary>The Control modifier, as one flag of Modifiers.</summary>
        public bool ModifierControl
        {
            get => (_modifiers & ModifierKeys.Control) != 0;
            set => Modifiers = value ? _modifiers | ModifierKeys.Control : _modifiers & ~ModifierKeys.Control;
        }

        /// <summary>The Alt modifier, as one flag of Modifiers.</summary>
        public bool ModifierAlt
        {
            get => (_modifiers & ModifierKeys.Alt) != 0;
            set => Modifiers = value ? _modifiers | ModifierKeys.Alt : _modifiers & ~ModifierKeys.Alt;
        }

        public bool IsEmpty => _key == Key.None;

        /// <summary>The key alone, as shown to the user.</summary>
        public string KeyName => IsEmpty ? string.Empty : new KeyConverter().ConvertToString(null, CultureInfo.CurrentCulture, _key);

        /// <summary>The shortcut as shown to the user, e.g. "Ctrl+Shift+C".</summary>
        public string DisplayName
        {
            get
            {
                if (IsEmpty)
                {
                    return string.Empty;
                }
                var modifiers = _modifiers == ModifierKeys.None ? string.Empty
                    : new ModifierKeysConverter().ConvertToString(null, CultureInfo.CurrentCulture, _modifiers) + "+";
                return modifiers + KeyName;
            }
        }

        /// <summary>Clears the shortcut.</summary>
        /// <summary>The key gesture, or null when empty or when WPF takes no gesture of the key alone.</summary>
        public KeyGesture ToGesture()
        {
            if (IsEmpty)
            {
                return null;
            }

            try
            {
                return new KeyGesture(_key, _modifiers);
            }
            catch (NotSupportedException)
            {
                return null;
            }
        }

        public void Reset()
        {
            Key = Key.None;
            Modifiers = ModifierKeys.None;
        }

        public bool Equals(GestureItem other)
        {
            return other != null && other._key == _key && other._modifiers == _modifiers;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as GestureItem);
        }

        public override int GetHashCode()
        {
            return ((int)_key * 16) ^ (int)_modifiers;
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
