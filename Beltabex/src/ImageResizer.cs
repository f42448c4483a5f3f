/*
 * Static image helper with a resize entry point taking raw bytes and a target width and height.
 */
using Xamarin.Forms;

namespace Beltabex
{

	public static class ImageResizer
		{
			static ImageResizer ()
			{
			}

            public static byte[] ResizeImage(byte[] imageData, float width, float height)
            {
				return null;
            }

		}
	}
