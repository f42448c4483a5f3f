/*
 * Gives groups, invitations and events each a fixed icon from Strings; setting Icon on them does
 * not change what it returns.
 */
namespace Beltabex.Models
{
	public class Group : IActionableContent
	{
		public override string Icon { get { return Strings.icon_menu_Group; } }
	}

	public class Invitation : IActionableContent
	{
		public override string Icon { get { return Strings.icon_menu_Invitation; } }
	}

	public class Event : IActionableContent
	{
		public override string Icon { get { return Strings.icon_menu_Event; } }
	}
}
