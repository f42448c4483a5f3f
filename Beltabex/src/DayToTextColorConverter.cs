/*
 * Returns the accent color when the bound int equals the integer in the converter parameter, and
 * the default color otherwise; values that are not int give null.
 */
using System.Globalization;
using Xamarin.Forms;

namespace Beltabex
{
  public class DayToTextColorConverter : IValueConverter
  {
    public object Convert(
      object value,
      System.Type targetType,
      object parameter,
      CultureInfo culture)
    {
      if (!(value is int))
        return null;
      // For example, value 3 with parameter "3" gives Color.Accent, and with "4" it gives
      // Color.Default.
      return (int) value != int.Parse((string) parameter) ? Color.Default : Color.Accent;
    }

    public object ConvertBack(
      object value,
      System.Type targetType,
      object parameter,
      CultureInfo culture)
    {
      return null;
    }
  }
}
