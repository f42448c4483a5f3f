namespace Beltabex
{
	/// <summary>
	/// Addresses and keys of the club's server and its photo portal.
	/// </summary>
	public static class Keys
	{
		public const string ApiWebsite = "localhost";
		public const string ApiEndpoint = "http://" + ApiWebsite + "/api/";
		public const string S1ApiServicePoint = "http://" + ApiWebsite + "/s1";
		public const string CustomerPortal = "http://" + ApiWebsite + "/portal";
		public const string ApiKey = "beltabex-app-key";
		public const string IdAccountvTiger = "acc-1";
	}
}
