/*
 * Exposes the shared sample group list to views through a view model that stores no data itself.
 */
using System.Collections.Generic;
using Beltabex.Models;
using Beltabex.Samples;
using Xamarin.Forms;

namespace Beltabex
{
    public class GroupsViewModel : BaseViewModel
    {
        public GroupsViewModel()
        {
        }

        public List<Group> Groups
        {
            get
            {
                // Looked up from the singleton on every get rather than kept in a field.
                return SamplesData.Instance.Groups;
            }
        }
    }
}
