using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.Common;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup.Model
{
    /// <summary>
    /// The editor of one Cleaner rule: the rule's own settings (those a rule type adds to every
    /// rule's identity and columns) that the panel binds to, and whether the replace part of a
    /// find-and-replace rule is shown.
    /// </summary>
    public class CleanerRuleEditorModel : NotificationObject, IEditorPanelReplace
    {
        private bool _showReplace = true;

        public CleanerRuleEditorModel(CleanRule_Base rule)
        {
            Rule = rule;
            Settings = rule.GetType()
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(property => property.DeclaringType != typeof(CleanRule_Base) && property.CanRead && property.CanWrite && IsEditable(property.PropertyType))
                .Select(property => new CleanerRuleSettingItem(rule, property))
                .ToList();
        }

        public CleanRule_Base Rule { get; }

        public IReadOnlyList<CleanerRuleSettingItem> Settings { get; }

        public bool ShowReplace
        {
            get { return _showReplace; }
            set { SetAndNotify(ref _showReplace, value); }
        }

        private static bool IsEditable(Type type)
        {
            return type == typeof(string) || type == typeof(bool) || type.IsEnum || type.IsPrimitive || type == typeof(decimal);
        }
    }
}
