/*
 * Exposes the events read from the sample data shipped with the app.
 */
using System.Collections.Generic;
using Beltabex.Models;
using Beltabex.Samples;

namespace Beltabex
{
	public class EventsViewModel : BaseViewModel
	{
		public List<Event> Events
		{
			get { return SamplesData.Instance.Events; }
		}
	}
}
