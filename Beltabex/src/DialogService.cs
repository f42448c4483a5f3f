/*
 * Passes loading, error and success messages to the shared UserDialogs instance; ShowLoading
 * without text shows the app's standard loading text, and HideLoading closes it.
 */
using Acr.UserDialogs;

namespace Beltabex
{
	public static class DialogService
	{
		public static void ShowLoading ()
		{
			ShowLoading (AppResources.information_loading);
		}

		public static void ShowLoading (string text)
		{
			UserDialogs.Instance.ShowLoading (text);
		}

		public static void HideLoading ()
		{
			UserDialogs.Instance.HideLoading ();
		}

		public static void ShowError (string text)
		{
			UserDialogs.Instance.ShowError (text);
		}

		public static void ShowSuccess (string text)
		{
			UserDialogs.Instance.ShowSuccess (text);
		}
	}
}
