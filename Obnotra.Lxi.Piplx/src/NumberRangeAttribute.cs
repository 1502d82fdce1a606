/*
 * Declares an attribute that stores a minimum and maximum for an enum, field, struct or property,
 * without checking either value.
 */
using System;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Each target may carry at most one range.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Enum |
        AttributeTargets.Field |
        AttributeTargets.Struct |
        AttributeTargets.Property,
        AllowMultiple = false)]
    public class NumberRangeAttribute : Attribute
    {
        public object Minimum { get; }
        public object Maximum { get; }

        public NumberRangeAttribute(object minimum, object maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }
    }
}
