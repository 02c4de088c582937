// Replacement for the framework's property-set undo helper (WelmeLio.Core.ActionUndoStructure); called members only.
using System.Reflection;
using WelmeLio.Core.ActionUndoStructure.Interfaces;

namespace WelmeLio.Core.ActionUndoStructure.Helper
{
    /// <summary>
    /// Sets a property by name and returns the step that puts the old value back.
    /// </summary>
    public static class PropertySetHelper
    {
        public static IActionUndo SetAndKeep(object target, string propertyName, object value)
        {
            if (target == null)
            {
                return null;
            }
            PropertyInfo property = target.GetType().GetProperty(propertyName);
            object oldValue = property.GetValue(target);
            property.SetValue(target, value);
            return new PropertySetUndo(target, property, oldValue, value);
        }

        private class PropertySetUndo : IActionUndo
        {
            private readonly object _target;
            private readonly PropertyInfo _property;
            private readonly object _oldValue;
            private readonly object _newValue;

            public PropertySetUndo(object target, PropertyInfo property, object oldValue, object newValue)
            {
                _target = target;
                _property = property;
                _oldValue = oldValue;
                _newValue = newValue;
            }

            public void Undo() => _property.SetValue(_target, _oldValue);

            public void Redo() => _property.SetValue(_target, _newValue);
        }
    }
}
