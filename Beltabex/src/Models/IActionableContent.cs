/*
 * Defines the common shape of items that lists show and DetailPage opens: virtual text, time, icon
 * and image properties that subclasses override or map onto their own fields. Id, Content and both
 * images keep protected backing fields so an override can still store a value.
 */
using System;

namespace Beltabex.Models
{
	/// <summary>
	/// An item that a list shows and DetailPage opens.
	/// </summary>
	public abstract class IActionableContent
	{
		protected string _id;
		protected string _content;
		protected string _imageThumb;
		protected string _imageBig;

		public virtual string Id { get { return _id; } set { _id = value; } }
		public virtual string Title { get; set; }
		public virtual string Subtitle { get; set; }
		public virtual string Description { get; set; }
		public virtual string Content { get { return _content; } set { _content = value; } }
		public virtual DateTime? Time { get; set; }
		public virtual string Icon { get; set; }
		public virtual bool HasImage { get { return !string.IsNullOrEmpty(ImageThumb); } }
		public virtual string ImageThumb { get { return _imageThumb; } set { _imageThumb = value; } }
		public virtual string ImageBig { get { return _imageBig; } set { _imageBig = value; } }
		public virtual string Link { get; set; }
	}
}
