/*
 * Wraps each SocialAppointment in a LessonViewModel lazily, so enumerating the result twice builds
 * new view models each time.
 */
using System.Collections.Generic;
using System.Linq;

namespace Beltabex
{
  public static class Extensions
  {
    public static IEnumerable<LessonViewModel> ToViewModel(
      this IEnumerable<SocialAppointment> lessons)
    {
      return lessons.Select(lesson => new LessonViewModel(lesson));
    }
  }
}
