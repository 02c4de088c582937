using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using WelmeLio.Core.Common;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup.Model
{
    /// <summary>
    /// One setting of a Cleaner rule as its editor shows it: a text (text and number settings), a
    /// flag (yes/no settings) or a choice (settings with a fixed list of values).
    /// </summary>
    public class CleanerRuleSettingItem : NotificationObject
    {
        private readonly object _rule;
        private readonly PropertyInfo _property;

        public CleanerRuleSettingItem(object rule, PropertyInfo property)
        {
            _rule = rule;
            _property = property;
        }

        public string Name => _property.Name;

        public bool IsFlag => _property.PropertyType == typeof(bool);

        public bool IsChoice => _property.PropertyType.IsEnum;

        public bool IsText => !IsFlag && !IsChoice;

        public Array Choices => IsChoice ? Enum.GetValues(_property.PropertyType) : null;

        public bool Flag
        {
            get { return IsFlag && (bool)_property.GetValue(_rule); }
            set { SetValue(value); }
        }

        public object Choice
        {
            get { return IsChoice ? _property.GetValue(_rule) : null; }
            set { SetValue(value); }
        }

        /// <summary>The setting as text; a text that is no value of the setting's type leaves it as it was.</summary>
        public string Text
        {
            get { return Convert.ToString(_property.GetValue(_rule), CultureInfo.CurrentCulture); }
            set
            {
                TypeConverter converter = TypeDescriptor.GetConverter(_property.PropertyType);
                try
                {
                    SetValue(converter.ConvertFromString(null, CultureInfo.CurrentCulture, value ?? string.Empty));
                }
                catch (Exception ex) when (ex is FormatException || ex is NotSupportedException || ex.InnerException is FormatException || ex.InnerException is OverflowException)
                {
                    RaisePropertyChanged(nameof(Text));
                }
            }
        }

        private void SetValue(object value)
        {
            _property.SetValue(_rule, value);
            RaisePropertyChanged(nameof(Text));
            RaisePropertyChanged(nameof(Flag));
            RaisePropertyChanged(nameof(Choice));
        }
    }
}
