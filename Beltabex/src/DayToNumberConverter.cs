/*
 * Turns a bound DateTime into the day-of-month text of that date shifted by the whole number of
 * days given as the converter parameter. Values that are not DateTime give null, and ConvertBack
 * always returns null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Beltabex
{
    public class DayToNumberConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
          if (!(value is DateTime))
          {
            return null;
          }
          DateTime date = (DateTime) value;
          // The parameter must be an integer string; for example, 30 January with parameter "3"
          // becomes 2 February, so the result is "2".
          date = date.AddDays(int.Parse((string) parameter));
          return date.Day.ToString();
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
