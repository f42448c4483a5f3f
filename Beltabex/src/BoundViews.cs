/*
 * Builds labels, icons, buttons and pickers in code, each bound by path to whatever binding
 * context its page or cell passes down, so callers give only property names. Icon adds the
 * FontIcon style from the application resources to a bound label.
 */
using Xamarin.Forms;

namespace Beltabex
{
	/// <summary>
	/// Views built in code whose text or command comes from a binding on the inherited context.
	/// </summary>
	static class Bound
	{
		public static Label Label (string path, string format = null)
		{
			var label = new Label ();
			label.SetBinding (Xamarin.Forms.Label.TextProperty, path, stringFormat: format);
			return label;
		}

		public static Label Icon (string path)
		{
			var icon = Label (path);
			icon.Style = (Style)Application.Current.Resources ["FontIcon"];
			icon.FontSize = 22;
			icon.VerticalOptions = LayoutOptions.Center;
			return icon;
		}

		public static Button Button (string text, string commandPath)
		{
			var button = new Button { Text = text };
			button.SetBinding (Xamarin.Forms.Button.CommandProperty, commandPath);
			return button;
		}

		public static BindablePicker Picker (string itemsPath, string selectedPath)
		{
			var picker = new BindablePicker ();
			picker.SetBinding (BindablePicker.ItemsSourceProperty, itemsPath);
			// TwoWay, so a choice made in the picker is written back to the selected property.
			picker.SetBinding (BindablePicker.SelectedItemProperty, selectedPath, BindingMode.TwoWay);
			return picker;
		}
	}
}
