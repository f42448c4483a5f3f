/*
 * Holds the bindable state a view shows: title, subtitle and icon text, a busy flag and flags for
 * which part of the screen is visible. Every property setter goes through SetProperty, which
 * ignores unchanged values, stores the new one and then raises PropertyChanged through
 * OnPropertyChanged, so Xamarin.Forms bindings refresh. The string constants supply the names
 * passed with each notification.
 */
namespace Beltabex
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;

	using Xamarin.Forms;

	public class BaseViewModel : INotifyPropertyChanged
	{
		public BaseViewModel() { }

		public event PropertyChangedEventHandler PropertyChanged;

		// -- Properties
		#region --- Property Names ---

		public const string TitlePropertyName = "Title";
		public const string SubtitlePropertyName = "Subtitle";
		public const string IconPropertyName = "Icon";
		public const string IsBusyPropertyName = "IsBusy";
		public const string GroupedMenuPropertyName = "GroupedMenu";
		public const string IsWallVisiblePropertyName = "IsWallVisible";
		public const string IsRestrictedPropertyName = "IsRestricted";
		public const string IsMainViewVisiblePropertyName = "IsMainViewVisible";
		public const string IsNewsVisiblePropertyName = "IsNewsVisible";
		public const string IsMyCalVisiblePropertyName = "IsMyCalVisible";
		public const string IsMyVisiblePropertyName = "IsMyVisible";
		public const string SelectedClubPropertyName = "SelectedClub";
		public const string ClassesPropertyName = "Classes";
		public const string CurrentClubPropertyName = "CurrentClub";
		public const string WallInformationsPropertyName = "WallInformations";
		public const string WallModelInformationsPropertyName = "WallModel.WallInformations";
		public const string NewsInformationsPropertyName = "NewsInformations";
		public const string NewsModelInformationsPropertyName = "NewsModel.NewsInformations";
		#endregion

		#region Properties

		/// <summary>
		/// Title and Subtitle start as empty strings, so a binding reads "" rather than null until
		/// they are set; Icon starts as null.
		/// </summary>
		private string title = string.Empty;
		public string Title
		{
			get
			{
				return this.title;
			}

			set
			{
				SetProperty(ref title, value, TitlePropertyName);
			}
		}

		private string subTitle = string.Empty;
		public string Subtitle
		{
			get
			{
				return this.subTitle;
			}
			set
			{
				SetProperty(ref subTitle, value, SubtitlePropertyName);
			}
		}

		private string icon;
		public string Icon
		{
			get
			{
				return this.icon;
			}
			set
			{
				SetProperty(ref icon, value, IconPropertyName);
			}
		}

		private bool isBusy;
		public bool IsBusy
		{
			get
			{
				return this.isBusy;
			}
			set
			{
				SetProperty(ref isBusy, value, IsBusyPropertyName);
			}
		}

		/// <summary>
		/// Starting state: the wall and the main view are visible, while IsNewsVisible,
		/// IsMyCalVisible and IsMyVisible start hidden.
		/// </summary>
		private bool isWallVisible = true;
		public bool IsWallVisible
		{
			get
			{
				return this.isWallVisible;
			}
			set
			{
				SetProperty(ref isWallVisible, value, IsWallVisiblePropertyName);
			}
		}

		private bool isRestricted = false;
		public bool IsRestricted
		{
			get
			{
				return this.isRestricted;
			}
			set
			{
				SetProperty(ref isRestricted, value, IsRestrictedPropertyName);
			}
		}

		private bool isNewsVisible = false;
		public bool IsNewsVisible
		{
			get
			{
				return this.isNewsVisible;
			}
			set
			{
				SetProperty(ref isNewsVisible, value, IsNewsVisiblePropertyName);
			}
		}

		private bool isMyCalVisible = false;
		public bool IsMyCalVisible
		{
			get
			{
				return this.isMyCalVisible;
			}
			set
			{
				SetProperty(ref isMyCalVisible, value, IsMyCalVisiblePropertyName);
			}
		}

		private bool isMyVisible = false;
		public bool IsMyVisible
		{
			get
			{
				return this.isMyVisible;
			}
			set
			{
				SetProperty(ref isMyVisible, value, IsMyVisiblePropertyName);
			}
		}

		private bool isMainViewVisible = true;
		public bool IsMainViewVisible
		{
			get
			{
				return this.isMainViewVisible;
			}
			set
			{
				SetProperty(ref isMainViewVisible, value, IsMainViewVisiblePropertyName);
			}
		}

		#endregion

		/// <summary>
		/// Equality uses EqualityComparer&lt;T&gt;.Default, so strings compare by content and types
		/// without an Equals override compare by reference. Assigning an equal value returns early,
		/// with no hooks and no event.
		/// </summary>
		protected void SetProperty<T>(ref T backingStore, T value, string propertyName, Action onChanged = null, Action<T> onChanging = null)
		{
			if (EqualityComparer<T>.Default.Equals(backingStore, value))
				return;

			// onChanging receives the new value before the field is written, so it can still read
			// the old value from the backing field.
			onChanging?.Invoke(value);

			backingStore = value;
			// onChanged runs after the field is stored but before listeners are notified, so it
			// can update related state before bindings read the property.
			onChanged?.Invoke();
			this.OnPropertyChanged(propertyName);
		}

		/// <summary>
		/// Public, so code outside the setters can raise a notification, for example for a computed
		/// value or a dotted path such as the name constants that contain a period.
		/// </summary>
		public void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate to a local means a handler removed between the null check and
			// the call cannot leave the invocation working with null.
			var handler = this.PropertyChanged;
			if (handler == null) {
				return;
			}

			handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
