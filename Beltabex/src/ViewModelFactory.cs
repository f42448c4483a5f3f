namespace Beltabex
{
	/// <summary>
	/// The view models shared by the pages; Destroy drops them on sign-out so the next user starts fresh.
	/// </summary>
	public class ViewModelFactory
	{
		static ViewModelFactory instance;

		public static ViewModelFactory Instance
		{
			get { return instance ?? (instance = new ViewModelFactory ()); }
		}

		NavigationViewModel _navigationModel;
		MyClubViewModel _myClubModel;
		MyProfileViewModel _myProfileModel;

		public NavigationViewModel NavigationModel
		{
			get { return _navigationModel ?? (_navigationModel = new NavigationViewModel ()); }
		}

		public MyClubViewModel MyClubModel
		{
			get { return _myClubModel ?? (_myClubModel = new MyClubViewModel ()); }
		}

		public MyProfileViewModel MyProfileModel
		{
			get { return _myProfileModel ?? (_myProfileModel = new MyProfileViewModel ()); }
		}

		public void Destroy ()
		{
			_navigationModel = null;
			_myClubModel = null;
			_myProfileModel = null;
		}
	}
}
