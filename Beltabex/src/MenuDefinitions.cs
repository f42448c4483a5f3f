/*
 * Holds the app's navigation menu data. ItemMenu pairs a label and icon with a Command and
 * optionally a ContentPage, and CategoryMenu is an observable group of items with a title.
 * SimpleMenu builds a flat list of three entries on first read and returns that same list
 * afterwards. init fills a grouped list with three categories, the social one left empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;


namespace Beltabex
{
    public class ItemMenu
    {
        public String Text { get; set; }
        public Command Command { get; set; }        
        public String Icon { get; set; }
		public ContentPage Page { get; set; }
        public Boolean IsBadgeVisible { get; set; }
    }
	public class CategoryMenu : ObservableCollection<ItemMenu>
    {        
        public String Title { get; set; }       
    }

    public static class MenuDefinitions
    {

		private static List<CategoryMenu> _groupedMenu = new List<CategoryMenu>();

		private static List<ItemMenu> _simpleMenu = null;
        public static List<ItemMenu> SimpleMenu
        {
            get {
                // Built lazily, so Strings and Commands are read on the first access rather than
                // when the class loads; later reads return the same instances.
                if (_simpleMenu == null)
                {
                    _simpleMenu = new List<ItemMenu>();
					_simpleMenu.Add(new ItemMenu { Text = Strings.menu_item_myprofile, Command = Commands.OpenMyProfile, Icon = Strings.icon_menu_MyProfile, IsBadgeVisible = false });
					_simpleMenu.Add(new ItemMenu { Text = Strings.menu_item_myclub, Command = Commands.MyClubCommand, Icon = Strings.icon_menu_MyClub, IsBadgeVisible = false });
				    _simpleMenu.Add(new ItemMenu { Text = Strings.menu_item_ecommerce, Command = Commands.OpenEcommerce, Icon = Strings.icon_menu_Ecommerce, IsBadgeVisible = false });
                }
                return _simpleMenu;
            }

        }
		/// <summary>
		/// Each call appends the three categories again and builds a new MyProfilePage, so two
		/// calls leave six categories in the grouped list.
		/// </summary>
		public static void init() {

			CategoryMenu catGenerals = new CategoryMenu{Title = Strings.menu_category_generals };
			catGenerals.Add(new ItemMenu { Text = Strings.menu_item_myprofile, Command = Commands.ItemNavigateTo, Icon = Strings.icon_menu_MyProfile, Page = new MyProfilePage(), IsBadgeVisible = false });
            catGenerals.Add(new ItemMenu { Text = Strings.menu_item_myclub, Command = Commands.MyClubCommand, Icon = Strings.icon_menu_MyClub, IsBadgeVisible = false });

			CategoryMenu catSocial = new CategoryMenu { Title = Strings.menu_category_social };

			CategoryMenu catEcommerce = new CategoryMenu { Title = Strings.menu_category_ecommerce };
			catEcommerce.Add(new ItemMenu { Text = Strings.menu_item_ecommerce, Command = Commands.ItemNavigateTo, Icon = Strings.icon_menu_Ecommerce, IsBadgeVisible = false });

			_groupedMenu.Add(catGenerals);
			_groupedMenu.Add(catSocial);
			_groupedMenu.Add(catEcommerce);
        }
    }
}
