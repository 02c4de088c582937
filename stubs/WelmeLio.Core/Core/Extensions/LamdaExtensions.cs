// Replacement for the framework's member accessor builders (WelmeLio.Core.Extensions); called members only.
using System;
using System.Linq.Expressions;
using LinqExpression = System.Linq.Expressions.Expression;

namespace WelmeLio.Core.Extensions
{
    /// <summary>Builds setters for a type's property or field named at run time.</summary>
    public static class LamdaExtensions
    {
        /// <summary>A setter of the named property: setter(instance, value).</summary>
        public static Action<T, TProperty> GetPropertySetter<T, TProperty>(this string propertyName)
        {
            return BuildSetter<T, TProperty>(target => LinqExpression.Property(target, propertyName));
        }

        /// <summary>A setter of the named field: setter(instance, value).</summary>
        public static Action<T, TProperty> GetFieldSetter<T, TProperty>(this string fieldName)
        {
            return BuildSetter<T, TProperty>(target => LinqExpression.Field(target, fieldName));
        }

        private static Action<T, TProperty> BuildSetter<T, TProperty>(Func<LinqExpression, MemberExpression> member)
        {
            var instance = LinqExpression.Parameter(typeof(T), "instance");
            var value = LinqExpression.Parameter(typeof(TProperty), "value");
            var target = member(instance);
            var assign = LinqExpression.Assign(target, LinqExpression.Convert(value, target.Type));
            return LinqExpression.Lambda<Action<T, TProperty>>(assign, instance, value).Compile();
        }
    }
}
