using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.Helper;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup.Model
{
    /// <summary>
    /// One setting of a Cleaner rule as its editor shows it: a text (text and number settings,
    /// empty for a setting left unset, and a list of texts one a line), a flag (yes/no settings),
    /// a choice (settings with a fixed list of values) or a list of items, each with settings of
    /// its own (a lookup table). Every write runs through the editor's edit action, so the rule's
    /// holder hears of it.
    /// </summary>
    public class CleanerRuleSettingItem : NotificationObject
    {
        private readonly object _rule;
        private readonly PropertyInfo _property;
        private readonly Action<Action> _applyEdit;
        private List<IReadOnlyList<CleanerRuleSettingItem>> _rows;
        private RelayCommand _cmdAdd;
        private RelayCommand _cmdRemove;

        public CleanerRuleSettingItem(object rule, PropertyInfo property, Action<Action> applyEdit)
        {
            _rule = rule;
            _property = property;
            _applyEdit = applyEdit;
        }

        /// <summary>The settings of a rule (or of an item of a rule's list): all it holds but its identity.</summary>
        public static IReadOnlyList<CleanerRuleSettingItem> Create(object rule, Action<Action> applyEdit)
        {
            return rule.GetType()
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(property => property.CanRead && property.CanWrite && property.Name != "ID")
                .Select(property => new CleanerRuleSettingItem(rule, property, applyEdit))
                .ToList();
        }

        public string Name => _property.Name;

        public bool IsFlag => _property.PropertyType == typeof(bool);

        public bool IsChoice => _property.PropertyType.IsEnum;

        /// <summary>A list of texts, edited one a line.</summary>
        public bool IsLines => ItemType == typeof(string);

        /// <summary>A list of items with settings of their own.</summary>
        public bool IsList => ItemType != null && !IsLines;

        public bool IsText => !IsFlag && !IsChoice && !IsList;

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
            get
            {
                if (IsLines)
                {
                    return string.Join(Environment.NewLine, (IEnumerable<string>)_property.GetValue(_rule) ?? new string[0]);
                }
                return Convert.ToString(_property.GetValue(_rule), CultureInfo.CurrentCulture);
            }
            set
            {
                if (IsLines)
                {
                    SetValue((value ?? string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList());
                    return;
                }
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

        /// <summary>The items of a list setting, each as its settings.</summary>
        public IReadOnlyList<IReadOnlyList<CleanerRuleSettingItem>> Rows
        {
            get
            {
                if (IsList && _rows == null)
                {
                    _rows = List.Cast<object>().Select(item => Create(item, _applyEdit)).ToList();
                }
                return _rows;
            }
        }

        /// <summary>Adds a new item to a list setting.</summary>
        public ICommand CommandAdd => _cmdAdd ?? (_cmdAdd = new RelayCommand(objParam => EditList(() => List.Add(Activator.CreateInstance(ItemType))), objParam => IsList));

        /// <summary>Removes the item (a row of Rows) from a list setting.</summary>
        public ICommand CommandRemove => _cmdRemove ?? (_cmdRemove = new RelayCommand(objParam => EditList(() => List.RemoveAt(_rows.IndexOf((IReadOnlyList<CleanerRuleSettingItem>)objParam))), objParam => IsList && _rows != null && _rows.Contains(objParam)));

        private Type ItemType => _property.PropertyType.IsGenericType && typeof(IList).IsAssignableFrom(_property.PropertyType) ? _property.PropertyType.GetGenericArguments()[0] : null;

        private IList List => (IList)_property.GetValue(_rule);

        private void EditList(Action edit)
        {
            _applyEdit(edit);
            _rows = null;
            RaisePropertyChanged(nameof(Rows));
        }

        private void SetValue(object value)
        {
            _applyEdit(() => _property.SetValue(_rule, value));
            RaisePropertyChanged(nameof(Text));
            RaisePropertyChanged(nameof(Flag));
            RaisePropertyChanged(nameof(Choice));
        }
    }
}
