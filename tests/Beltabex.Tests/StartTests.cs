/*
 * With a fresh device folder the first screen is the login page. After an authentication key and
 * serialized user and customer are stored in settings, Restart keeps that folder and opens the
 * main navigation page instead.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.Settings;
using Xunit;

namespace Beltabex.Tests
{
	public class StartTests
	{
		[Fact]
		public async Task Start_ShowsTheLoginPage_OrTheMainPageForAStoredSession ()
		{
			Assert.IsType<LoginPage> (await TestApp.Start ());

			CrossSettings.Current.AddOrUpdateValue ("authenticationKey", "token");
			CrossSettings.Current.AddOrUpdateValue ("user", JsonConvert.SerializeObject (new User { Id = "c1", Name = "Mario Rossi" }));
			CrossSettings.Current.AddOrUpdateValue ("customer", JsonConvert.SerializeObject (new Customer { Id = "c1", FirstName = "Mario", LastName = "Rossi" }));
			Assert.IsType<MainNavigationPage> (TestApp.Restart ());
		}
	}
}
