using System;
using System.Globalization;
using System.Windows.Data;

namespace Components
{
	/// <summary>
	/// Multiplies the bound double by the double given as the converter parameter. The knob sizes
	/// its ticks with it: ActualHeight × 0.05 gives the height of a major tick.
	/// </summary>
	public class ConvertByParameter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return (double)value * (double)parameter;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return (double)value / (double)parameter;
		}
	}
}
