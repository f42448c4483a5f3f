/*
 * Data shapes for the booking app, most filled from JSON by Newtonsoft through the JsonProperty
 * names. Club holds its activities as Class items and raises change notifications only for its
 * extra info, so a view bound to AdditionalInfo refreshes when that info is assigned later.
 * Appointment and Lesson both implement the Telerik calendar's IAppointment, so either can feed a
 * calendar; Lesson derives its title and dates from other fields. LoginResponse carries a status,
 * a token and a customer list, while Account and User are plain holders with no JSON names.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Telerik.XamarinForms.Input;
using System.ComponentModel;
using Xamarin.Forms;

namespace Beltabex
{
	public class Club : INotifyPropertyChanged
	{
		[JsonProperty("gestionaleid")]
		public string Id { get; set; }
		[JsonProperty("name")]
		public string Name { get; set; }
		[JsonProperty("activities")]
		public List<Class> Classes { get; set; }
		private ClubInfo _additionalInfo;
		/// <summary>
		/// Only this property notifies; setting Id, Name or Classes raises no PropertyChanged.
		/// </summary>
		public ClubInfo AdditionalInfo { get { return _additionalInfo; } set { _additionalInfo = value; OnPropertyChanged("AdditionalInfo"); } }
        /// <summary>
        /// Starts with an empty list, so a club whose JSON lacks activities still has a list to
        /// enumerate rather than null.
        /// </summary>
        public Club() {
            Classes = new List<Class>();
        }

        public override string ToString()
        {
			return Name;
        }
        /// <summary>
        /// Two clubs are equal when their names match, since ToString returns Name; ids are not
        /// compared. BindablePicker uses Equals to find the selected item in its list, so a club
        /// with the same name taken from another list still matches.
        /// </summary>
        public override Boolean Equals(object obj)
        {   
            return ( 
                obj is Club &&
                string.Equals(this.ToString(), obj.ToString())
            );
        }

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

    public class Appointment : IAppointment
    {
		[JsonProperty("id")]
		public string Id { get; set; }
		[JsonProperty("availability")]
		public int Availability { get; set; }
		[JsonProperty("activityname")]
		public string Title { get; set; }
		[JsonProperty("skill")]
		public string Skill { get; set; }
		[JsonProperty("timestart")]
		public DateTime Start { get; set; }
		[JsonProperty("timeend")]
		public DateTime End { get; set; }
		/// <summary>
		/// These carry no JsonProperty, so Newtonsoft fills them only from keys matching the
		/// property names; Start and End come from timestart and timeend.
		/// </summary>
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }
		[JsonProperty("date")]
		public DateTime Date { get; set; }
		[JsonProperty("waitlistenabled")]
		public bool WaitlistEnabled { get; set; }
		[JsonProperty("objectname")]
		public string ObjectName { get; set; }
		[JsonProperty("objecttype")]
		public string ObjectType { get; set; }
		[JsonProperty("branchname")]
		public string BranchName { get; set; }
		/// <summary>
		/// Excluded from JSON in both directions, so it holds default(Color) after deserialization
		/// until code assigns it.
		/// </summary>
		[JsonIgnore]
		public Color Color { get; set; }
		[JsonIgnore]
		public bool IsAllDay { get; set; }
    }

    public class Lesson : IAppointment
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("appointmentid")]
        public string AppointmentId { get; set; }
        [JsonProperty("availability")]
        public int Availability { get; set; }
        [JsonProperty("activityname")]
        public string Name { get; set; }
        /// <summary>
        /// The setters discard writes, so Title always mirrors Name and the dates always mirror
        /// Start and End; a calendar assigning these changes nothing.
        /// </summary>
        public string Title { get { return Name; } set { } }
        public DateTime StartDate { get { return Start; } set { } }
        public DateTime EndDate { get { return End; } set { } }
        [JsonProperty("skill")]
        public string Skill { get; set; }
        [JsonProperty("timestart")]
        public DateTime Start { get; set; }
        [JsonProperty("timeend")]
        public DateTime End { get; set; }
        [JsonProperty("date")]
        public DateTime Date { get; set; }
        [JsonProperty("isBooking")]
        public bool IsBooking { get; set; }
        [JsonProperty("objectname")]
        public string ObjectName { get; set; }
        [JsonProperty("objecttype")]
        public string ObjectType { get; set; }
        [JsonProperty("branchname")]
        public string BranchName { get; set; }
        [JsonIgnore]
        public Color Color { get; set; }
        [JsonIgnore]
        public bool IsAllDay { get; set; }
        /// <summary>
        /// Time range in 24-hour form with the date dropped, e.g. Start 09:00 and End 10:30 give
        /// 09:00-10:30.
        /// </summary>
        [JsonIgnore]
        public string Orario { get { return Start.ToString("HH:mm") + "-" + End.ToString("HH:mm"); } }

        /// <summary>
        /// Adds level and free places to the range: with Skill B and Availability 4 this yields
        /// 09:00-10:30 Liv.: B Disp: 4.
        /// </summary>
        public override string ToString()
        {
            return Start.ToString("HH:mm") + "-" + End.ToString("HH:mm")+" Liv.: "+Skill+" Disp: "+Availability;
        }
    }

    public class Class
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }

		/// <summary>
		/// Returns Name, which BindablePicker shows when no DisplayProperty is set.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
    }

	public class Customer
	{
		[JsonProperty("id")]
		public string Id { get; set; }
		[JsonProperty("firstname")]
		public string FirstName { get; set; }
		[JsonProperty("lastname")]
		public string LastName { get; set; }
		[JsonProperty("email")]
		public string Email { get; set; }
		[JsonProperty("imagebig")]
		public string ImageBig { get; set; }
		/// <summary>
		/// A null first or last name concatenates as empty, leaving a stray leading or trailing
		/// space.
		/// </summary>
		[JsonIgnore]
		public string FullName { get { return FirstName + " " + LastName; } }
	}

	public class User
	{
		public string Name { get; set; }
		public string Id { get; set; }
	}

	public class Account
	{
		public string Username { get; set; }
		public string Password { get; set; }
	}

	public class LoginResponse
	{
		[JsonProperty("status")]
		public string Status { get; set; }
		[JsonProperty("customer")]
		public List<Customer> Customer { get; set; }
		[JsonProperty("token")]
		public string Token { get; set; }
	}

	public class ClubInfo
	{
		[JsonProperty("facebookid")]
		public string FacebookId { get; set; }
		[JsonProperty("phone")]
		public string Phone { get; set; }
		[JsonProperty("note")]
		public string Note { get; set; }
		[JsonProperty("web")]
		public string Web { get; set; }
		[JsonProperty("image")]
		public string Image { get; set; }
		[JsonProperty("facebookpage")]
		public string FacebookPage { get; set; }
		[JsonProperty("instagrampage")]
		public string InstagramPage { get; set; }
		[JsonProperty("address")]
		public string Address { get; set; }
		[JsonProperty("times")]
		public string Times { get; set; }
	}
}
