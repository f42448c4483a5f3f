// Stand-in for UXDivers Artina: ImageCircleRenderer.Init, a no-op, since no Android renderer host runs here
namespace UXDivers.Artina.Shared
{
	public static class ImageCircleRenderer
	{
		public static void Init() { }
	}
}
