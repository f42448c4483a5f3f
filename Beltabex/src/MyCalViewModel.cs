/*
 * Holds a list of lessons and notifies bindings whenever a new list is set.
 */
using System.Collections.Generic;

namespace Beltabex
{
	public class MyCalViewModel : BaseViewModel
	{
		List<Lesson> _lessons;

		public List<Lesson> Lessons
		{
			get { return _lessons; }
			set {
				_lessons = value;
				OnPropertyChanged ("Lessons");
			}
		}
	}
}
