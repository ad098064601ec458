/*
 * Turns enum values into display names: GetName looks for a NameAttribute on the value's enum
 * field through reflection and falls back to the member's own ToString text when none is attached.
 */
using System;
using System.Linq;

namespace System.Windows.Forms
{
    public static class EnumExtensions
    {
        public static string GetName(this Enum value)
        {
            var attribute = value.GetAttribute<NameAttribute>();

            // For example, PrivoroViewerTabType.MainTab yields "main", while a member without the
            // attribute yields its identifier.
            return attribute != null ? attribute.Name : value.ToString();

        }

        private static TAttribute GetAttribute<TAttribute>(this Enum value) where TAttribute : Attribute
        {
            var enumType = value.GetType();
            var name = value.ToString();
            // The field is found by the value's ToString name, and inherited attributes are
            // ignored.
            var customAttributes = enumType.GetField(name).GetCustomAttributes(typeof(TAttribute), false).Cast<TAttribute>();

            return customAttributes != null && customAttributes.Count() > 0 ? customAttributes.First() : null;
        }

        [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
        public sealed class NameAttribute : Attribute
        {
            public string Name { get; private set; }
            public NameAttribute(string Name)
            {
                this.Name = Name;
            }
        }
    }
}
