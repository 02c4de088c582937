// Replacement for the framework's object-to-JSON serialiser (WelmeLio.Core.Text.SerialObject); called members only, on System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Xml.Serialization;

namespace WelmeLio.Core.Text.SerialObject.SerialJSON
{
    /// <summary>
    /// Saves the public properties of an object as JSON and reads them back. Properties marked
    /// [XmlIgnore] are left out. A property without a setter is written too, and on reading its
    /// existing object or list is filled in; one with a setter that is not public is read back
    /// through it, and an object whose parameterless constructor is not public is made through it.
    /// A property whose declared type has derived types records the concrete type, so it can be
    /// made again on reading; one typed by an interface that is no list is left out. Enums are
    /// kept as numbers.
    /// </summary>
    public static class JSON
    {
        private static readonly List<JsonConverter> _converters = new List<JsonConverter>();
        private static JsonSerializerOptions _options = CreateOptions();

        /// <summary>
        /// Adds a converter for a type whose stored form the plain rules cannot read. The
        /// converters are looked up when a type is first met, so one added while a read has
        /// begun still serves the types that read meets later.
        /// </summary>
        public static void AddConverter(JsonConverter converter)
        {
            lock (_converters)
            {
                _converters.Add(converter);
                _options = CreateOptions();
            }
        }

        private static JsonSerializerOptions CreateOptions()
        {
            return new JsonSerializerOptions
            {
                WriteIndented = true,
                TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { ApplyRules } },
                Converters = { new RegisteredConverters() },
            };
        }

        public static string Encode(object objValue)
        {
            return JsonSerializer.Serialize(objValue, objValue?.GetType() ?? typeof(object), _options);
        }

        public static T Decode<T>(string payLoad)
        {
            return JsonSerializer.Deserialize<T>(payLoad, _options);
        }

        public static void EncodeTo(object objValue, TextWriter textWriter)
        {
            textWriter.Write(Encode(objValue));
        }

        /// <summary>Indents JSON text for reading; text that is not JSON comes back as it was.</summary>
        public static string Format(string payLoad)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(payLoad))
                {
                    return JsonSerializer.Serialize(document.RootElement, new JsonSerializerOptions { WriteIndented = true });
                }
            }
            catch (JsonException)
            {
                return payLoad;
            }
        }

        public static T DecodeFrom<T>(TextReader textReader)
        {
            return Decode<T>(textReader.ReadToEnd());
        }

        private static void ApplyRules(JsonTypeInfo typeInfo)
        {
            // A type's static constructor may register converters for its own members.
            RuntimeHelpers.RunClassConstructor(typeInfo.Type.TypeHandle);

            if (typeInfo.Kind == JsonTypeInfoKind.Object && !typeInfo.Type.IsSealed && !typeInfo.Type.IsInterface)
            {
                AddDerivedTypes(typeInfo);
            }

            if (typeInfo.Kind != JsonTypeInfoKind.Object)
                return;

            // A type whose parameterless constructor is not public is still made through it,
            // never through a public constructor that takes other objects.
            ConstructorInfo constructor = typeInfo.Type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, Type.EmptyTypes);
            if (constructor != null && !typeInfo.Type.IsAbstract)
            {
                typeInfo.CreateObject = () => constructor.Invoke(null);
            }

            foreach (JsonPropertyInfo propertyInfo in typeInfo.Properties.ToList())
            {
                if (propertyInfo.AttributeProvider is MemberInfo memberInfo && memberInfo.IsDefined(typeof(XmlIgnoreAttribute), true))
                {
                    typeInfo.Properties.Remove(propertyInfo);
                    continue;
                }

                // A property typed by an interface that is no list holds a live object that cannot
                // be made again on reading (a filter record's source view), so it is left out
                // unless a registered converter reads it.
                if (propertyInfo.PropertyType.IsInterface && !typeof(IEnumerable).IsAssignableFrom(propertyInfo.PropertyType)
                    && RegisteredConverters.Find(propertyInfo.PropertyType) == null)
                {
                    typeInfo.Properties.Remove(propertyInfo);
                    continue;
                }

                // A property with a setter that is not public is read back through that setter.
                if (propertyInfo.Set == null && propertyInfo.AttributeProvider is PropertyInfo property
                    && property.GetSetMethod(true) is MethodInfo setter)
                {
                    propertyInfo.Set = (target, value) => setter.Invoke(target, new[] { value });
                    continue;
                }

                // Objects and lists held by a property without a setter are filled in place.
                if (propertyInfo.Set == null && propertyInfo.Get != null
                    && !propertyInfo.PropertyType.IsValueType && propertyInfo.PropertyType != typeof(string)
                    && !propertyInfo.PropertyType.IsInterface && !propertyInfo.PropertyType.IsAbstract)
                {
                    propertyInfo.ObjectCreationHandling = JsonObjectCreationHandling.Populate;
                }
            }
        }

        private static void AddDerivedTypes(JsonTypeInfo typeInfo)
        {
            JsonPolymorphismOptions polymorphism = new JsonPolymorphismOptions
            {
                TypeDiscriminatorPropertyName = "$type",
                UnknownDerivedTypeHandling = JsonUnknownDerivedTypeHandling.FailSerialization,
            };
            IEnumerable<Type> derivedTypes = typeInfo.Type.Assembly.GetTypes()
                .Where(type => !type.IsAbstract && !type.ContainsGenericParameters && typeInfo.Type.IsAssignableFrom(type));
            foreach (Type derivedType in derivedTypes)
            {
                polymorphism.DerivedTypes.Add(new JsonDerivedType(derivedType, derivedType.Name));
            }
            if (polymorphism.DerivedTypes.Count > (typeInfo.Type.IsAbstract ? 0 : 1))
            {
                typeInfo.PolymorphismOptions = polymorphism;
            }
        }

        private class RegisteredConverters : JsonConverterFactory
        {
            public override bool CanConvert(Type typeToConvert)
            {
                return Find(typeToConvert) != null;
            }

            public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options)
            {
                return Find(typeToConvert);
            }

            public static JsonConverter Find(Type typeToConvert)
            {
                lock (_converters)
                {
                    return _converters.FirstOrDefault(converter => converter.CanConvert(typeToConvert));
                }
            }
        }
    }
}
