/*
 * Events list page bound to the shared navigation model's events model; item taps go straight to
 * the app navigation service.
 */
using System;
using Xamarin.Forms;

namespace Beltabex
{
  public partial class MyEventsPage : ContentPage
  {
    public MyEventsPage ()
    {
      InitializeComponent ();
      Title = Strings.page_MyEvents_title;
      BindingContext = ViewModelFactory.Instance.NavigationModel.EventsModel;
    }
    public void itemClick (object sender, EventArgs e) {
      App.NavigationService.ListItemClick (sender, e);
    }
  }
}
