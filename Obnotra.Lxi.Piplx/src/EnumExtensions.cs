using System;
using System.Reflection;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Helpers over enum values of any type.
    /// </summary>
    internal static class EnumExtensions
    {
        /// <summary>
        /// Tells whether every bit of <paramref name="flag"/> is set in <paramref name="value"/>.
        /// Unlike Enum.HasFlag, the two values may be of different enum types; their numbers are
        /// compared.
        /// </summary>
        public static bool HasFlag(Enum value, Enum flag)
        {
            long flagBits = Convert.ToInt64(flag);
            return (Convert.ToInt64(value) & flagBits) == flagBits;
        }

        /// <summary>
        /// Gets the attribute of type <typeparamref name="TAttr"/> declared on the enum member of
        /// <paramref name="value"/>, or null when the member has none.
        /// </summary>
        public static TAttr GetAttribute<TAttr>(Enum value) where TAttr : Attribute
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            return field == null ? null : (TAttr)Attribute.GetCustomAttribute(field, typeof(TAttr));
        }
    }
}
