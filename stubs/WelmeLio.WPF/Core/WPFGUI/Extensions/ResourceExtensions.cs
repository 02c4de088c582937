// Replacement for the framework's typed resource lookup (WelmeLio.Core.WPFGUI.Extensions); called members only.
using System.Windows;

namespace WelmeLio.Core.WPFGUI.Extensions
{
    public static class ResourceExtensions
    {
        /// <summary>The application resource of that key as T; the default value when it is missing or of another type.</summary>
        public static T GetTypedResource<T>(this Application application, object key, T defaultValue = default)
        {
            return application?.TryFindResource(key) is T value ? value : defaultValue;
        }
    }
}
