/*
 * Declares a response item's identifiers, an optional timestamp, and the read-only Xamarin.Forms
 * colors and icon used to display it.
 */
using System;
using Xamarin.Forms;

namespace Beltabex
{
    public interface ResponseObject
    {
        string ObjectID { get; set; }
        string ObjectType { get; set; }
        string BranchID { get; set; }
        DateTime? DateTime { get; set; }
        Color BackgroundColor { get; }
        Color Textcolor { get; }
        string Icon { get; }
    }
}
