/*
 * Wall feed item read from JSON (objectID, objectType, description, branchID, dateTime) and shown
 * through the IActionableContent display members. Title, Icon and images are derived from
 * ObjectType, so those members expect ObjectType to be set. For "lesson" and "promos" items, a
 * random bundled image name is returned and the image values assigned from outside are discarded.
 * For other types, the stored image values are returned.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using Beltabex.Models;
using System.Text.RegularExpressions;

namespace Beltabex
{
    public class WallResponseObject : IActionableContent, ResponseObject
    {
        [JsonProperty("objectID", NullValueHandling = NullValueHandling.Ignore)]
        public string ObjectID { get; set; }

        [JsonProperty("objectType", NullValueHandling = NullValueHandling.Ignore)]
        public string ObjectType { get; set; }

        [JsonProperty("description", NullValueHandling = NullValueHandling.Ignore)]
        public override string Description { get; set; }

        [JsonProperty("branchID", NullValueHandling = NullValueHandling.Ignore)]
        public string BranchID { get; set; }

        /// <summary>
        /// Reads come from ObjectID. A value assigned here goes to _id and is not returned by this
        /// getter.
        /// </summary>
        public override string Id
        {
            get { return ObjectID;}
            set { _id = value; }
        }

        public override string Subtitle
        {
            get { return ""; }
        }

        /// <summary>
        /// Capitalizes each lowercase letter that begins the text or follows whitespace, so
        /// "lesson" becomes "Lesson" and "social event" becomes "Social Event".
        /// </summary>
        public override string Title
        {
            get { return Regex.Replace(ObjectType, @"(?<!\S)\p{Ll}", m => m.Value.ToUpper()); }
        }

        [JsonProperty("dateTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateTime { get; set; }

        public override DateTime? Time
        {
            get
            {						
                return DateTime;
            }
        }

        public override string Content
        {
            get { return Description; }
            set { _content = value; }
        }

        /// <summary>
        /// Fixed color, the same for every item whatever its type.
        /// </summary>
        public Color BackgroundColor
        {
            get {
                return Color.FromHex("#c01e5c");
            }
        }

        public Color Textcolor
        {
            get {
                return Color.Gray;
            }
        }

        /// <summary>
        /// Matches are exact and case-sensitive: "lesson", "facebook" and "promos" get their own
        /// icons, and any other type gets the generic activity icon.
        /// </summary>
        public override string Icon
        {
            get
            {	
                if (ObjectType.Equals("lesson")) {
                    return Strings.icon_object_Wall_Lesson;
                }

                if (ObjectType.Equals("facebook")) {
                    return Strings.icon_object_facebook_Lesson;
                }

                if (ObjectType.Equals("promos")) {
                    return Strings.icon_object_promotions;
                }

                return Strings.icon_object_Wall_Activity;
            }
        }

        /// <summary>
        /// Exclusive upper bounds for Random.Next(1, max): activity images are numbered 1 to 3 and
        /// promotion images 1 and 2.
        /// </summary>
        private readonly Int32 maxImageActivity = 4;
        private readonly String activitySuffix = "activity";

        private readonly Int32 maxImagePromotion = 3;
        private readonly String promotionSuffix = "promotion";

        /// <summary>
        /// Checks the stored thumbnail, not the getter. Lesson and promos items therefore report no
        /// image, because their setter stores null.
        /// </summary>
        public override bool HasImage
        {
            get
            {	
                if (_imageThumb == null || _imageThumb.Equals("")) {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Every read for lesson or promos builds a fresh random name, for example
        /// "activity2_thumb.jpg" or "promotion1_thumb.jpg", so two reads can differ.
        /// </summary>
        public override string ImageThumb
        {
            get
            {	
                var random = new Random();
                random.Next(4);

                if (ObjectType.Equals("lesson")) {
                    return activitySuffix + random.Next(1, maxImageActivity) + "_thumb.jpg";
                }

                if (ObjectType.Equals("promos")) {
                    return promotionSuffix + random.Next(1, maxImagePromotion) + "_thumb.jpg";                
                }

                return _imageThumb;
            }
            set 
            {	
                // Lesson and promos items ignore assigned thumbnails, since the getter supplies a
                // bundled name for them.
                if (ObjectType.Equals("lesson") || ObjectType.Equals("promos")) {
                    _imageThumb = null; 
                    return;
                }

                _imageThumb = value;
            }
        }
        /// <summary>
        /// Same scheme as ImageThumb without the "_thumb" part, for example "activity3.jpg" or
        /// "promotion2.jpg".
        /// </summary>
        public override string ImageBig
        {
            get
            {	
                var random = new Random();
                random.Next(4);

                if (ObjectType.Equals("lesson")) {
                    return activitySuffix + random.Next(1, maxImageActivity) + ".jpg";
                }

                if (ObjectType.Equals("promos")) {
                    return promotionSuffix + random.Next(1, maxImagePromotion) + ".jpg";            
                }

                return _imageBig;
            }
            set 
            {	
                if (ObjectType.Equals("lesson") || ObjectType.Equals("promos")) {
                    _imageBig = null; 
                    return;
                }

                _imageBig = value;
            }
        }

        /// <summary>
        /// Returns 0 for every item.
        /// </summary>
        public int GetState()
        {
            return 0;
        }
    }
}
