/*
 * Reflection helpers that translate between enum members and either their names or the text in
 * their DescriptionAttribute. Lookups by description scan the members and return the first match.
 * The not-found result depends on the method: 0 from GetEnumFromDescription and -1 from
 * GetEnumIndexFromDescription. GetDescriptionFromEnum falls back to the member name, and
 * GetEnumIndexFromDescription compares through it, so there a member without a description matches
 * by its name.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Norvetor.Common.Utilities
{
    internal static class EnumUtility
    {
        /// <summary>
        /// Returns the one TAttribute on the member's field, or null when there is none.
        /// SingleOrDefault throws if the field carries more than one. The value must equal a named
        /// member, because Enum.GetName returns null otherwise and GetField then throws.
        /// </summary>
        public static TAttribute GetAttribute<TAttribute>(this Enum value) where TAttribute : Attribute
        {
            var type = value.GetType();
            var name = Enum.GetName(type, value);
            return type.GetField(name)
                .GetCustomAttributes(false)
                .OfType<TAttribute>()
                .SingleOrDefault();
        }

        internal static string GetDescriptionFromEnum(this Enum value)
        {
            DescriptionAttribute[] attributes = null;
            attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes != null && attributes.Length > 0)
            {
                return attributes[0].Description;
            }

            return value.ToString();
        }

        /// <summary>
        /// Scans the type's public fields and reads the value of the first field whose description
        /// matches exactly. The (int) unboxing cast needs an enum whose underlying type is int.
        /// </summary>
        internal static int GetEnumFromDescription(string description, Type enumType)
        {
            var fields = enumType.GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                var field = fields[i];
                var attribute = Attribute.GetCustomAttribute(field,
                                                typeof(DescriptionAttribute)) as DescriptionAttribute;
                if (attribute != null && attribute.Description == description)
                {
                    return (int)field.GetValue(null);
                }
            }
            return 0;
        }

        /// <summary>
        /// Parses a member name without regard to case; Enum.Parse throws on text that names no
        /// member and also accepts numeric strings.
        /// </summary>
        internal static T GetEnumFromString<T>(string text)
        {
            return (T)Enum.Parse(typeof(T), text, true);
        }

        /// <summary>
        /// Convert.ToInt32 returns the member's numeric value, not its position in declaration
        /// order.
        /// </summary>
        internal static int GetEnumIndexFromDescription(string description, Type enumType)
        {
            if (!enumType.IsEnum)
            {
                throw new InvalidOperationException();
            }

            foreach (Enum value in Enum.GetValues(enumType))
            {
                if (description.Equals(GetDescriptionFromEnum(value)))
                {
                    return Convert.ToInt32(value);
                }
            }

            return -1;
        }

        /// <summary>
        /// Counts every name of the argument's enum type, so aliases that share one value each
        /// count separately.
        /// </summary>
        internal static int GetEnumSize(Enum enumType)
        {
            return Enum.GetNames(enumType.GetType()).Length;
        }
    }
}
