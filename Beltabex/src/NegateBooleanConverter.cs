/*
 * Binding converter that inverts a bool in both directions, so a view can bind to the opposite of
 * a flag.
 */
using System;
using Xamarin.Forms;
using System.Globalization;

namespace Beltabex
{
	public class NegateBooleanConverter : IValueConverter
	{
		public object Convert(object value, Type targetType,
			object parameter, CultureInfo culture)
		{
			// The value is unboxed straight to bool, so a non-bool value throws here.
			return !(bool)value;
		}

		public object ConvertBack(object value, Type targetType,
			object parameter, CultureInfo culture)
		{
			return !(bool)value;
		}
	}
}
