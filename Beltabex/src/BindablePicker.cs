/*
 * Extends the Xamarin.Forms Picker, whose Items are plain strings, so it can be bound to a list of
 * objects and to a selected object. Changing ItemsSource or DisplayProperty rebuilds Items from
 * either the named property of each object or its ToString, and reselects SelectedItem if it is in
 * the new list. Selection flows both ways: a user pick raises SelectedIndexChanged, which maps the
 * index back to the object, and setting SelectedItem searches the list for an equal object and
 * moves SelectedIndex to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Xamarin.Forms;

namespace Beltabex
{
    public class BindablePicker:Picker
    {
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create("SelectedItem", typeof(object), typeof(BindablePicker),
            default(object), BindingMode.OneWay, propertyChanged: OnSelectedItemChanged);

        public static readonly BindableProperty ItemsSourceProperty =
           BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(BindablePicker),
           default(IEnumerable), BindingMode.TwoWay, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty DisplayPropertyProperty =
           BindableProperty.Create("DisplayProperty", typeof(string), typeof(BindablePicker),
           default(string), BindingMode.TwoWay, propertyChanged: OnDisplayPropertyChanged);

        public BindablePicker()
        {
            this.SelectedIndexChanged += OnSelectedIndexChanged;
        }

        /// <summary>
        /// The bindable property is typed IEnumerable, but this getter casts to IList, so a bound
        /// value must be a list or reading it throws InvalidCastException.
        /// </summary>
        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public string DisplayProperty
        {
            get { return (string)GetValue(DisplayPropertyProperty); }
            set { SetValue(DisplayPropertyProperty, value); }
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection (-1) or an index past the list is ignored, so SelectedItem keeps
            // its last value in those cases.
            if (this.ItemsSource == null || this.SelectedIndex < 0 || this.SelectedIndex >= this.ItemsSource.Count)
            {
                return;
            }
            this.SelectedItem = this.ItemsSource[this.SelectedIndex];
        }

        private static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (BindablePicker)bindable;
            picker.SelectedItem = newValue;

            if (picker.ItemsSource != null && picker.SelectedItem != null)
            {
                int index = 0;
                foreach (var item in picker.ItemsSource)
                {

                    // Uses Equals, so for Club a name match is enough; the first match wins and
                    // later duplicates are never chosen.
                    if (picker.SelectedItem.Equals(item))
                    {
                        picker.SelectedIndex = index;
                        return;
                    }

                    index++;
                }
            }
        }

        private static void OnDisplayPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (BindablePicker)bindable;
            picker.DisplayProperty = (string)newValue;

            loadItemsAndSetSelected(bindable);
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (BindablePicker)bindable;
            picker.ItemsSource = (IList)newValue;

            loadItemsAndSetSelected(bindable);
        }

        /// <summary>
        /// Items is cleared first so the strings line up with ItemsSource position for position,
        /// which OnSelectedIndexChanged relies on when mapping an index back to an object.
        /// </summary>
        private static void loadItemsAndSetSelected(BindableObject bindable)
        {
            var picker = (BindablePicker)bindable;

            if (picker.ItemsSource != null)
            {
                picker.Items.Clear();
                PropertyInfo prop = null;
                int index = 0;
                foreach (var item in picker.ItemsSource)
                {
                    string display = string.Empty;

                    if (picker.DisplayProperty != null)
                    {
                        // The property is looked up once, on the first item's runtime type, and
                        // reused for every item, so all items must expose it; if it is missing the
                        // exception names the type.
                        if (prop == null)
                        {
                            prop = item.GetType().GetRuntimeProperty(picker.DisplayProperty);
                            if (prop == null)
                            {
                                throw new Exception(picker.DisplayProperty + " is not a property of " + item.GetType().FullName);
                            }
                        }

                        display = prop.GetValue(item).ToString();
                    }
                    else
                    {
                        display = item.ToString();
                    }

                    picker.Items.Add(display);

                    // Reselection here compares references, unlike OnSelectedItemChanged, so an
                    // equal but distinct object is not reselected when the list is rebuilt.
                    if (picker.SelectedItem != null && picker.SelectedItem == item)
                    {
                        picker.SelectedIndex = index;
                    }

                    index++;
                }
            }
        }
    }
}
