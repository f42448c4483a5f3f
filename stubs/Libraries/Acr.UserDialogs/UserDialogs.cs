// Stand-in for Acr.UserDialogs: each dialog is one line on standard output, a confirm answers with its OK button; no window, so Init needs no activity
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
	public interface IUserDialogs
	{
		Task AlertAsync(string message, string title = null, string okText = null);
		Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);
		void ShowLoading(string title = null);
		void HideLoading();
		void ShowError(string text, int timeoutMillis = 2000);
		void ShowSuccess(string text, int timeoutMillis = 2000);
	}

	public class UserDialogs : IUserDialogs
	{
		public static IUserDialogs Instance { get; } = new UserDialogs();
		public static void Init(Func<object> topActivityFactory) { }

		static void Write(string kind, string title, string message) =>
			Console.WriteLine(("[" + kind + "] " + (string.IsNullOrEmpty(title) ? "" : title + ": ") + message).Replace("\r", "").Replace('\n', ' ').TrimEnd());

		/// <summary>
		/// This completes at once. Acr.UserDialogs' AlertAsync completes only when the user
		/// dismisses the alert.
		/// </summary>
		public async Task AlertAsync(string message, string title = null, string okText = null) => Write("alert", title, message);

		public async Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
		{
			Write("confirm", title, message);
			return true;
		}

		public void ShowLoading(string title = null) => Write("loading", null, title);
		public void HideLoading() => Write("hideloading", null, "");
		/// <summary>
		/// timeoutMillis is ignored here. In Acr.UserDialogs it sets how long the message stays on
		/// screen.
		/// </summary>
		public void ShowError(string text, int timeoutMillis = 2000) => Write("error", null, text);
		public void ShowSuccess(string text, int timeoutMillis = 2000) => Write("success", null, text);
	}
}
