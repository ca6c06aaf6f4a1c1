using System.Net;
using System.Reflection;
using Android.Support.Design.Internal;
using Android.Webkit;
using AndroidHost;
using Firebase.Iid;
using TormeRa;
using Xunit;

public class AppTests
{
	const string Www = "file:///android_asset/www/";
	const string Unreachable = "http://127.0.0.1:9";
	const string ExitToast = "toast: Press back button again to exit.";

	/// <summary>
	/// The server on 5081 answers version code 2 and the one on 5082 answers 1. The update tests
	/// treat these as newer than and equal to the app's own version.
	/// </summary>
	static AppTests()
	{
		Vendor(5081, "2");
		Vendor(5082, "1");
	}

	static void Vendor(int port, string versionCode)
	{
		string url = "http://127.0.0.1:" + port;
		// The VendorApi entry point blocks in app.Run, so it gets its own background thread. The
		// arguments set its listen address and the version code it answers.
		new Thread(() => Assembly.Load("VendorApi").EntryPoint.Invoke(null, new object[] { new[] { "--urls", url, "--VersionCode", versionCode } })) { IsBackground = true }.Start();
		var client = new HttpClient(new HttpClientHandler { UseProxy = false });
		SpinWait.SpinUntil(() => { try { return client.GetStringAsync(url + "/User/GetAndroidMeta").Result == versionCode; } catch { return false; } }, 20000);
	}

	static void Launch(bool signedIn, string vendorApi = Unreachable)
	{
		Device.Reset();
		if (signedIn) Device.Storage["isLoggedIn"] = "Y";
		// Requests made through WebRequest use this address as their proxy, so the stub vendor
		// server listening there answers them whatever host they name.
		WebRequest.DefaultWebProxy = new WebProxy(vendorApi);
		Device.Launch(typeof(MainActivity).Assembly);
		// Device.Launch only waits for the splash layout to leave the top. This line also waits up
		// to 5 seconds for the news topic subscription, which Device.Push checks.
		SpinWait.SpinUntil(() => Device.Shown.Contains("subscribed to topic news"), 5000);
	}

	static string MainScreen(string page) => $"screen: MainActivity [Main] toolbar \"\" logo Belvevo page {Www}{page}";

	[Fact]
	public void StartWithTheVendorApiUnreachableShowsTheMainScreen()
	{
		Launch(signedIn: true);
		Assert.Equal(MainScreen("Dashboard.html \"Dashboard\""), Device.Screen());
		Assert.Contains("notification channel created: High \"Urgent\"", Device.Shown);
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

	[Fact]
	public void TabsLoadTheirPagesOnceAndClearTheHistory()
	{
		Launch(signedIn: true);
		// The first child is the menu view that Device.Build adds for the menu attribute, with one
		// item view per menu entry.
		var menuView = (BottomNavigationMenuView)Device.Top.FindViewById(Device.Id("bottom_navigation")).GetChildAt(0);
		Assert.False(menuView.mShiftingMode);
		Assert.All(Enumerable.Range(0, 4), i => Assert.False(((BottomNavigationItemView)menuView.GetChildAt(i)).ShiftingMode));
		// Following a link leaves more than one page in the history, so the final Back shows the
		// exit toast only if the tab switches cleared it.
		Device.Link(Www + "Search.html");
		foreach (var (tab, page) in new[] { ("menu_calllist", "CallList.html?Status=A \"Calls\""), ("menu_search", "Search.html \"Search\""), ("menu_profile", "Profile.html \"Profile\""), ("menu_dashboard", "Dashboard.html \"Dashboard\"") })
		{
			Device.Tab(tab);
			Assert.Equal(MainScreen(page), Device.Screen());
		}
		// Selecting the tab that is already shown must print nothing, so the page is not loaded
		// again.
		int shown = Device.Shown.Count;
		Device.Tab("menu_dashboard");
		Assert.Equal(shown, Device.Shown.Count);
		Device.Back();
		Assert.Equal(ExitToast, Device.Shown.Last());
	}

	[Fact]
	public void BackGoesThroughTheHistoryThenExitsOnASecondPressWithinTwoSeconds()
	{
		Launch(signedIn: true);
		Device.Link("https://example.com/");
		Assert.Equal("browser opened: https://example.com/", Device.Shown.Last());
		Device.Link(Www + "Search.html");
		Device.Back();
		Assert.Equal(MainScreen("Dashboard.html \"Dashboard\""), Device.Screen());
		Assert.DoesNotContain(Device.Shown, l => l.StartsWith("toast"));
		Device.Back();
		// Waiting past two seconds lets the first exit toast lapse, so the next Back shows a
		// second toast instead of exiting.
		Thread.Sleep(2200);
		Device.Back();
		Assert.Equal(2, Device.Shown.Count(l => l == ExitToast));
		Device.Back();
		Assert.Empty(Device.Stack);
	}

	[Fact]
	public void LogOutClearsTheSignInAndExits()
	{
		Launch(signedIn: true);
		Device.Tap("btn_logOut");
		Assert.Empty(Device.Stack);
		Assert.Equal(new[] { "", "", "", "N" }, new[] { "Name", "UsrType", "AuthKey", "isLoggedIn" }.Select(k => Device.Storage[k]));
		Device.Launch(typeof(MainActivity).Assembly);
		Assert.EndsWith("Login.html \"Login\"", Device.Screen());
	}

	[Fact]
	public void SubScreenReturnsToItsReturnUrlWhenThereIsOne()
	{
		Launch(signedIn: true);
		Device.Js("ShowActivity", Www + "Profile.html", Www + "CallList.html?Status=A", "My profile");
		Assert.Equal($"screen: SubActivity [HybridView] toolbar \"My profile\" up arrow page {Www}Profile.html \"Profile\"", Device.Screen());
		// Up returns to the main screen at the return URL given to ShowActivity. With an empty
		// return URL, Back leaves the main page as it was.
		Device.Up();
		Assert.Equal(MainScreen("CallList.html?Status=A \"Calls\""), Device.Screen());
		Device.Js("ShowActivity", Www + "Profile.html", "", "Help");
		Device.Back();
		Assert.Equal(MainScreen("CallList.html?Status=A \"Calls\""), Device.Screen());
		Device.Js("ShowActivity", "https://example.com/", "", "Web");
		// The sub screen for an outside URL registers no BelvevoApp bridge, so the bridge lookup
		// in WebView.Call throws.
		Assert.Throws<KeyNotFoundException>(() => Device.Js("GetAuth"));
	}

	[Fact]
	public void BridgeShowsToastAndAlertAndKeepsTheSignIn()
	{
		Launch(signedIn: true);
		Device.Js("ShowToast", "Saved");
		Device.Js("ShowAlert", "Note", "Hi");
		Device.Press("OK");
		Assert.Equal(new[] { "toast: Saved", "dialog: Note: Hi [OK]", "dialog closed with OK" }, Device.Shown.TakeLast(3));
		Device.Js("SetAuth", "Ann", "k-1");
		Assert.Equal(new[] { "k-1", "Ann" }, new[] { Device.Js("GetAuth"), Device.Js("GetName") });
		Device.Js("LogOut");
		Assert.Equal(new[] { "", "", "N" }, new[] { Device.Js("GetAuth"), Device.Js("GetName"), Device.Storage["isLoggedIn"] });
	}

	[Fact]
	public void ScriptAlertRunsTheScriptInTheSubScreenOnYesOnly()
	{
		Launch(signedIn: true);
		Device.Js("ShowActivity", Www + "Profile.html", "", "Help");
		Device.Js("ShowAlert", "Delete", "Sure?", "del()");
		Device.Press("No");
		Device.Js("ShowAlert", "Delete", "Sure?", "del()");
		Device.Press("Yes");
		// After Yes, the last three lines are the dialog, its closing and the script, and the
		// single script line shows that No ran nothing.
		Assert.Equal("dialog: Delete: Sure? [Yes] [No]", Device.Shown[^3]);
		Assert.Equal($"script run in {Www}Profile.html: del()", Assert.Single(Device.Shown, l => l.StartsWith("script")));
	}

	[Fact]
	public void SetHomeScreenLoadsTheCallList()
	{
		Launch(signedIn: true);
		Device.Js("SetHomeScreen", "");
		Assert.Equal(MainScreen("CallList.html?Status=A \"Calls\""), Device.Screen());
		Assert.NotNull(((WebView)Device.Top.FindViewById(Device.Id("apachecordovaWebView"))).ChromeClient);
	}

	[Fact]
	public void NewerVersionShowsTheUpdateNoticeAndClearsTheSignIn()
	{
		Launch(signedIn: true, "http://127.0.0.1:5081");
		Assert.Equal($"screen: SubActivity [HybridView] toolbar hidden page {Www}Notification.html \"Update\"", Device.Screen());
		Assert.Equal(new[] { "", "", "N", "N" }, new[] { "Name", "AuthKey", "isLoggedIn", "CanGoback" }.Select(k => Device.Storage[k]));
		Device.Js("Redirect");
		Device.Back();
		Assert.Equal(ExitToast, Device.Shown.Last());
		Device.Back();
		Assert.Empty(Device.Stack);
	}

	[Fact]
	public void SameVersionStartsNormally()
	{
		Launch(signedIn: true, "http://127.0.0.1:5082");
		Assert.Equal(MainScreen("Dashboard.html \"Dashboard\""), Device.Screen());
	}

	[Fact]
	public void PushToNewsShowsANotificationThatOpensTheApp()
	{
		Launch(signedIn: true);
		Assert.Contains("log D/Refreshed Token: : " + FirebaseInstanceId.Instance.Token, Device.Shown);
		Device.Push("news", "Call 42", "New call assigned");
		Assert.Equal("notification on High: \"Call 42\" \"New call assigned\" small icon Notify, large icon Belvevo, sound content://settings/system/notification_sound, auto-cancel", Device.Shown.Last());
		var main = Device.Top;
		Device.OpenNotification();
		// Opening the notification leaves one activity on the stack, and it is a new one, so the
		// old main screen did not survive.
		Assert.NotSame(main, Assert.Single(Device.Stack));
		Assert.Equal(MainScreen("Dashboard.html \"Dashboard\""), Device.Screen());
	}
}
