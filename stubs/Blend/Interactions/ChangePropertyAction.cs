// Stand-in for the Blend SDK's Microsoft.Expression.Interactivity.Core.ChangePropertyAction: sets
// the property PropertyName of the element named TargetName to Value, converted to the property's type.
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using TriggerAction = System.Windows.Interactivity.TriggerAction;

namespace Microsoft.Expression.Interactivity.Core
{
    public class ChangePropertyAction : TriggerAction
    {
        public string TargetName { get; set; }

        public string PropertyName { get; set; }

        public object Value { get; set; }

        protected internal override void Invoke(DependencyObject associatedObject)
        {
            object target = associatedObject;
            if (!string.IsNullOrEmpty(TargetName))
                target = ((FrameworkElement)associatedObject).FindName(TargetName);
            if (target == null)
                throw new ArgumentException("No element named " + TargetName + ".");
            PropertyInfo property = target.GetType().GetProperty(PropertyName);
            if (property == null)
                throw new ArgumentException("The element " + TargetName + " has no property " + PropertyName + ".");
            object value = Value;
            if (value != null && !property.PropertyType.IsInstanceOfType(value))
                value = TypeDescriptor.GetConverter(property.PropertyType).ConvertFrom(value);
            // Unlike the Blend SDK action, this stub has no Duration or Increment: the value is
            // always set at once, never animated or added.
            property.SetValue(target, value);
        }
    }
}
