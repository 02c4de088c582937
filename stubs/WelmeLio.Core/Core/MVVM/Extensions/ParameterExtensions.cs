// Replacement for the framework's command-parameter reader (WelmeLio.Core.MVVM.Extensions); called members only.
using System;
using System.Globalization;

namespace WelmeLio.Core.MVVM.Extensions
{
    /// <summary>
    /// Reads a command parameter as a typed value. XAML hands parameters over as strings, so a
    /// string is converted to the wanted type (enum names, numbers, booleans); anything that is
    /// missing or does not convert gives the default.
    /// </summary>
    public static class ParameterExtensions
    {
        public static T GetParameter<T>(this object parameter, T defaultValue = default)
        {
            if (parameter is T typed)
            {
                return typed;
            }

            if (parameter == null)
            {
                return defaultValue;
            }

            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (target.IsEnum)
                {
                    if (parameter is string name)
                    {
                        return Enum.TryParse(target, name, true, out object value) ? (T)value : defaultValue;
                    }
                    return (T)Enum.ToObject(target, parameter);
                }

                if (target == typeof(string))
                {
                    return (T)(object)Convert.ToString(parameter, CultureInfo.InvariantCulture);
                }

                if (parameter is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                {
                    return (T)Convert.ChangeType(parameter, target, CultureInfo.InvariantCulture);
                }
            }
            catch (FormatException)
            {
            }
            catch (InvalidCastException)
            {
            }
            catch (OverflowException)
            {
            }

            return defaultValue;
        }
    }
}
