using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Beltabex
{
	public class PrenotaPageSingle : ContentPage
	{
		public PrenotaViewModel Vm { get { return BindingContext as PrenotaViewModel; } }

		public PrenotaPageSingle()
		{
			InitializeComponent();
			BindingContext = new PrenotaViewModel();

			MessagingCenter.Subscribe<PrenotaViewModel, List<SocialAppointment>>(this, "prenota", (s, a) =>
			{
				Navigation.PushAsync(new CalendarPage(a));
			}, Vm);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		[GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
		void InitializeComponent()
		{
			Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(PrenotaPageSingle));
		}

	}
}
