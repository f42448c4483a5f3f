/*
 * Presents the shared sample invitation list to views through a view model without state of its
 * own.
 */
using System.Collections.Generic;
using Beltabex.Models;
using Beltabex.Samples;

namespace Beltabex
{
    public class InvitationsViewModel : BaseViewModel
    {

        public InvitationsViewModel()
        {
            
        }

        public List<Invitation> Invitations
        {
            // Fetched from the singleton on each read, not stored here.
            get { return SamplesData.Instance.Invitations; }
        }
    }
}
