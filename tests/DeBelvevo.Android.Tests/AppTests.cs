using System.Net;
using System.Reflection;
using AndroidHost;
using TormeRa;
using Xunit;

public class AppTests
{
	const string Www = "file:///android_asset/www/";
	const string Unreachable = "http://127.0.0.1:9";

	static AppTests()
	{
		Vendor(5081, "2");
		Vendor(5082, "1");
	}

	static void Vendor(int port, string versionCode)
	{
		string url = "http://127.0.0.1:" + port;
		new Thread(() => Assembly.Load("VendorApi").EntryPoint.Invoke(null, new object[] { new[] { "--urls", url, "--VersionCode", versionCode, "--Logging:LogLevel:Default=Warning" } })) { IsBackground = true }.Start();
		var client = new HttpClient(new HttpClientHandler { UseProxy = false });
		SpinWait.SpinUntil(() => { try { return client.GetStringAsync(url + "/User/GetAndroidMeta").Result == versionCode; } catch { return false; } }, 20000);
	}

	static void Launch(bool signedIn, string vendorApi = Unreachable)
	{
		Device.Reset();
		if (signedIn) Device.Storage["isLoggedIn"] = "Y";
		WebRequest.DefaultWebProxy = new WebProxy(vendorApi);
		Device.Launch(typeof(MainActivity).Assembly);
	}

	static string MainScreen(string page, string toolbar = "toolbar \"\" logo Belvevo") => $"screen: MainActivity [Main] {toolbar} page {Www}{page}";

	[Fact]
	public void StartWithTheVendorApiUnreachableShowsTheMainScreen()
	{
		Launch(signedIn: true);
		Assert.Equal(MainScreen("Dashboard.html \"Dashboard\""), Device.Screen());
		Assert.Contains("notification channel created: High \"Urgent\"", Device.Shown);
		Assert.NotNull(Device.Top.FindViewById(Device.Id("btn_logOut")));
		Assert.NotNull(Device.Top.FindViewById(Device.Id("bottom_navigation")));
	}

	[Fact]
	public void SignInGateShowsLoginUntilThePageSetsAuth()
	{
		Launch(signedIn: false);
		Assert.Equal($"screen: SubActivity [HybridView] toolbar hidden page {Www}Login.html \"Login\"", Device.Screen());
		Device.Back();
		Assert.Empty(Device.Stack);

		Device.Launch(typeof(MainActivity).Assembly);
		Device.Js("SetAuth", "Ann", "k-123");
		Device.Js("Redirect");
		Assert.Equal(MainScreen("Dashboard.html \"Dashboard\""), Device.Screen());
		Assert.Equal("Ann", Device.Js("GetName"));

		Device.Launch(typeof(MainActivity).Assembly);
		Assert.Equal(MainScreen("Dashboard.html \"Dashboard\""), Device.Screen());
		Assert.DoesNotContain(Device.Stack, a => a is SubActivity);
	}
}
