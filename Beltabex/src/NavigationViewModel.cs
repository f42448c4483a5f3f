/*
 * Holds the navigation state for the main screen and drives a lateral menu panel that slides in
 * from the right edge over a dimming shadow layer. The constructor trims the menu according to
 * login state, and reset later switches which sections are visible. setMainStack must run before
 * any panel command, because it supplies the layout and creates the panel and shadow that
 * AnimatePanel, RemovePanel and fadingBackground move. The section view models are created lazily
 * on first access and reused after that. PanelShowing is the shared flag that both the layout
 * constraints and the animations read to place the panel on screen or off it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Beltabex
{
	public class NavigationViewModel : BaseViewModel
	{
		RelativeLayout _mainStack;
		CommonViews.LateralMenuView _panel;
		ShadowPanel _shadowPanel;
		View _navigationBar;

		bool _isRunning = false;
		public bool IsRunning
		{
			get
			{
				return _isRunning;
			}
			set
			{
				_isRunning = value;
				OnPropertyChanged ("IsRunning");
			}
		}

		string currentView = "Wall";

		List<CategoryMenu> _groupedMenu;
		List<ItemMenu> _simpleMenu;


		WallViewModel _wallModel;
		MyCalViewModel _myCalModel;
		NewsViewModel _newsModel;
		GroupsViewModel _groupsModel;
		InvitationsViewModel _invitationsModel;
		FriendsViewModel _friendsModel;
		EventsViewModel _eventsModel;

		public NavigationViewModel ():base()
		{
			// Copies the shared menu definitions, so removing entries below leaves
			// MenuDefinitions.SimpleMenu itself unchanged.
			var list = new List<ItemMenu> (MenuDefinitions.SimpleMenu);

			if (!BeltabexService.Instance.IsLoggedIn) {
				IsWallVisible = true;

				IsRestricted = false;

				// Index 2 is removed before index 0 so the second index still points at the
				// intended item. For example, A,B,C,D becomes A,B,D and then B,D; in the other
				// order it would end as B,C.
				list.RemoveAt (2);
				list.RemoveAt (0);

			} 

			SimpleMenu = list;

		}

		/// <summary>
		/// When logged in, News is shown and becomes the current view. When logged out, Wall is
		/// shown and CurrentView keeps its previous value.
		/// </summary>
		public void reset(bool loggedin){
			if (loggedin) {
				IsWallVisible = false;
			} else {
				IsWallVisible = true;
			}

			IsRestricted = false;
			IsMyCalVisible = false;
			if(loggedin){
				IsNewsVisible = true;
				CurrentView = "News";
			}else{
				IsNewsVisible = false;
			}

			IsMyVisible = false;

		}


		bool _shadow = false;
		public bool Shadow {
			get { return _shadow; }
			set {
				_shadow = value;
				OnPropertyChanged ("Shadow");
			}
		}

		public string CurrentView {
			get { return currentView; }
			set {
				currentView = value;
				OnPropertyChanged ("CurrentView");
			}
		}

		public Command GroupsCommand {
			get { return Commands.GroupsCommand; }
		}

		public Command InvitesCommand {
			get { return Commands.InvitesCommand; }
		}

		public Command FriendsCommand {
			get { return Commands.FriendsCommand; }
		}

		public Command EventsCommand {
			get { return Commands.EventsCommand; }
		}

		public WallViewModel WallModel
		{
			get {
				// Built on first read and returned again on every later read; the other section
				// models below follow the same pattern.
				if (_wallModel == null) {
					_wallModel = new WallViewModel ();
				}
				return _wallModel;
			}
		}


		public MyCalViewModel MyCalModel {
			get {
				if (_myCalModel == null) {
					_myCalModel = new MyCalViewModel ();
				}
				return _myCalModel;
			}
		}


		public NewsViewModel NewsModel
		{
			get {
				if (_newsModel == null) {
					_newsModel = new NewsViewModel ();
				}
				return _newsModel;
			}
		}


		public GroupsViewModel GroupsModel {
			get {
				if (_groupsModel == null) {
					_groupsModel = new GroupsViewModel ();
				}
				return _groupsModel;
			}
		}

		public InvitationsViewModel InvitationsModel {
			get {
				if (_invitationsModel == null) {
					_invitationsModel = new InvitationsViewModel ();
				}
				return _invitationsModel;
			}
		}

		public FriendsViewModel FriendsModel {
			get {
				if (_friendsModel == null) {
					_friendsModel = new FriendsViewModel ();
				}
				return _friendsModel;
			}
		}

		public EventsViewModel EventsModel {
			get {
				if (_eventsModel == null) {
					_eventsModel = new EventsViewModel ();
				}
				return _eventsModel;
			}
		}


		public bool LoggedIn {
			get{ return BeltabexService.Instance.IsLoggedIn; }
		}

		public List<CategoryMenu> GroupedMenu {
			get{ return _groupedMenu; }
			set {
				SetProperty (ref _groupedMenu, value, GroupedMenuPropertyName);
			}
		}

		public List<ItemMenu> SimpleMenu {
			get{ return _simpleMenu; }
			set {
				_simpleMenu = value;
				OnPropertyChanged("SimpleMenu");
			}
		}


		/// <summary>
		/// Must be called before ShowPanelCommand or RemovePanel is used, since those read
		/// _mainStack, _panel and _shadowPanel, which stay null until now.
		/// </summary>
		public void setMainStack(RelativeLayout mainStack, View navigationBar){
			_mainStack = mainStack;
			_navigationBar = navigationBar;
			CreatePanel ();
		}

		public Command SwipeRightCommand {
			get{ return Commands.SwipeRightCommand; }
		}

		public Command SwipeLeftCommand {
			get{ return Commands.SwipeLeftCommand; }
		}

		public Command WallCommand {
			get{ return Commands.WallCommand; }
		}


		public Command NewsCommand {
			get{ return Commands.NewsCommand; }
		}

		public Command MyCalCommand {
			get{ return Commands.MyCalCommand; }
		}

		public Command MyCommand {
			get{ return Commands.MyCommand; }
		}


		/// <summary>
		/// Only the setter writes this flag and raises no change notification; the constraints in
		/// CreatePanel read it the next time the layout is computed.
		/// </summary>
		bool _PanelShowing = false;

		public bool PanelShowing {
			get {
				return _PanelShowing;
			}
			set {
				_PanelShowing = value;
			}
		}


		double _panelWidth = -1;
		void CreatePanel()
		{
			_panel = new CommonViews.LateralMenuView();

			_shadowPanel = new ShadowPanel ();

			_mainStack.Children.Add (_shadowPanel,
				Constraint.RelativeToParent((p) =>
				{
					// While hidden, the shadow sits one parent width to the right, entirely off
					// screen.
					return PanelShowing ? 0 : p.Width;

				}),
				Constraint.RelativeToParent((p) =>
				{
					return p.Y;
				}),
				Constraint.RelativeToParent((p) =>
				{
					return p.Width;
				}),
				Constraint.RelativeToParent((p) =>
				{
					return p.Height;
				})
			);

			_mainStack.Children.Add (_panel,
				Constraint.RelativeToParent ((p) => {
					// While the panel is shown, its left edge sits _panelWidth in from the right
					// edge of the stack; otherwise it starts exactly at the right edge.
					return _mainStack.Width - (PanelShowing ? _panelWidth : 0 );
				}),
				Constraint.RelativeToParent((p) =>
				{
					return Device.OS == TargetPlatform.iOS ? _mainStack.Y - 20 : _mainStack.Y;
				}),
				Constraint.RelativeToParent((p) =>
					{
						// Computed only once, on the first layout pass. A 400-wide parent gives
						// 300, and that value is kept even if the parent is resized later.
						if(_panelWidth == -1){
							_panelWidth = p.Width * 3 / 4;
						}

						return _panelWidth;
					}),
				Constraint.RelativeToParent((p)=>
					{
						return p.Height;
					})
			);
		}

		/// <summary>
		/// Contains no await, so the calls run synchronously and simply start the animations.
		/// Showing covers the whole stack and fades to 0.8 opacity over 250 ms; hiding fades to 0
		/// and moves the shadow back off screen to the right.
		/// </summary>
		async Task fadingBackground(bool begin){

			if (begin) {
				var rect = new Rectangle(0, 0 , _mainStack.Width,_mainStack.Height);

				_shadowPanel.LayoutTo (rect);
				_shadowPanel.FadeTo (0.8, 250, Easing.Linear);

			} else {
				var rect = new Rectangle(_mainStack.Width, 0 , _mainStack.Width,_mainStack.Height);

				_shadowPanel.FadeTo(0,250, Easing.Linear);
				_shadowPanel.LayoutTo(rect);
			}
		}

		Command _showPanelCommand;
		public Command ShowPanelCommand{
			get {
				return _showPanelCommand ?? (_showPanelCommand = new Command (async () => {
					await AnimatePanel();
				}));
			}
		}

		Command _removePanelCommand;
		public Command RemovePanelCommand{
			get {
				return _removePanelCommand ?? (_removePanelCommand = new Command (async () => {
					await RemovePanel();
				}));
			}
		}

		/// <summary>
		/// Hides the shadow instantly with zero opacity and a zero-length layout, then slides the
		/// panel to the right edge with the default LayoutTo duration.
		/// </summary>
		public async Task RemovePanel(){
			PanelShowing = false;
			var rect = new Rectangle(_mainStack.Width, 0 , _mainStack.Width,_mainStack.Height);
			_shadowPanel.Opacity = 0;
			_shadowPanel.LayoutTo (rect, 0);


			var rect2 = new Rectangle(_mainStack.Width,_panel.Y , _panel.Width, _panel.Height);
			_panel.LayoutTo(rect2);
		}


		async Task AnimatePanel(){

			// Toggles the flag first, so the fade and the target position below both follow the
			// new state.
			PanelShowing = !PanelShowing;
			fadingBackground (PanelShowing);

			if (PanelShowing) {
				// Puts the panel's right edge flush with the stack's right edge, using the width
				// the constraint already applied.
				var rect = new Rectangle (_mainStack.Width - _panel.Width, _panel.Y, _panel.Width, _panel.Height);
				try{
					await _panel.LayoutTo (rect,250,Easing.CubicIn);
				}catch(Exception ex){
				}
			} else {
				var rect = new Rectangle (_mainStack.Width , _panel.Y, _panel.Width, _panel.Height);
				await _panel.LayoutTo (rect,250,Easing.CubicOut);
			}
		}
	}
}
