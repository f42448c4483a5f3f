/*
 * Declares an empty content page with no layout or behavior.
 */
using Xamarin.Forms;

namespace Beltabex
{
    public class Appxx : ContentPage
    {
        public Appxx()
        {
        }
    }
}
