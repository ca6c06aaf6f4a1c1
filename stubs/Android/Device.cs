// Stand-in for the Android device: the activity stack, the UI thread, layout inflation, the device's stored state
// and what its screen shows. The launcher and the tests drive the app through Device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Support.Design.Internal;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace AndroidHost
{
	public static class Device
	{
		static readonly object ui = new object();
		static readonly Queue<Action> posted = new Queue<Action>();
		static int depth;
		internal static Assembly App;
		internal static AlertDialog Dialog;
		internal static Android.App.Notification Notice;
		internal static readonly HashSet<string> Channels = new HashSet<string>(), Topics = new HashSet<string>();
		public static readonly Dictionary<string, string> Storage = new Dictionary<string, string>();
		public static readonly List<Activity> Stack = new List<Activity>();
		public static readonly List<string> Shown = new List<string>();

		internal static string AppDir => Path.GetDirectoryName(App.Location);
		public static Activity Top => Stack.LastOrDefault();

		public static void Show(string line)
		{
			lock (Shown) Shown.Add(line);
			Console.WriteLine(line);
		}

		public static void Do(Action action)
		{
			lock (ui)
			{
				depth++;
				try { action(); }
				finally { depth--; }
				while (depth == 0 && posted.Count > 0) posted.Dequeue()();
			}
		}

		internal static void Post(Action action) => posted.Enqueue(action);

		public static void Reset()
		{
			lock (ui)
			{
				Stack.Clear(); Shown.Clear(); Storage.Clear(); Channels.Clear(); Topics.Clear();
				Dialog = null; Notice = null;
			}
		}

		public static void Launch(Assembly app)
		{
			App = app;
			lock (ui) Stack.Clear();
			Start(null, new Intent(Application.Context, app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)), -1);
			WaitSplash();
		}

		static void WaitSplash() => SpinWait.SpinUntil(() => { lock (ui) return Top?.Layout != "Splash"; }, 10000);

		internal static void Start(Activity caller, Intent intent, int requestCode) => Do(() =>
		{
			if (intent.Type == null) { Show("browser opened: " + intent.Data); return; }
			int i = Stack.FindIndex(a => a.GetType() == intent.Type);
			// The matching activity is removed too and a new instance is created, as Android does
			// for ClearTop without SingleTop, but the removed activities get no callbacks here.
			if (intent.Flags.HasFlag(ActivityFlags.ClearTop) && i >= 0) Stack.RemoveRange(i, Stack.Count - i);
			var activity = (Activity)Activator.CreateInstance(intent.Type);
			activity.Intent = intent; activity.Caller = caller; activity.RequestCode = requestCode;
			Stack.Add(activity);
			Show("screen opened: " + intent.Type.Name);
			// The bundle is always null here, so no saved state is ever restored, unlike Android
			// after an activity is recreated.
			activity.OnCreate(null);
		});

		internal static void Finish(Activity activity) => Do(() =>
		{
			if (!Stack.Remove(activity)) return;
			Show("screen closed: " + activity.GetType().Name);
			if (activity.RequestCode >= 0 && Stack.Contains(activity.Caller))
				activity.Caller.OnActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
		});

		internal static void Exit() => Do(() => { Stack.Clear(); Dialog = null; Show("app exited"); });

		static Type Res(string kind) => App.GetTypes().First(t => t.Name == kind && t.DeclaringType?.Name == "Resource");
		public static int Id(string name) => (int)(Res("Id").GetField(name) ?? throw new ArgumentException("no id " + name)).GetValue(null);
		internal static string Name(string kind, int id) => Res(kind).GetFields().First(f => (int)f.GetValue(null) == id).Name;
		static string Attr(XElement e, string name) => e.Attributes().FirstOrDefault(a => a.Name.LocalName == name)?.Value;
		internal static string Manifest(string name) => Attr(XElement.Load(Path.Combine(AppDir, "Properties", "AndroidManifest.xml")), name);

		internal static View Inflate(string layout) => Build(XElement.Load(Path.Combine(AppDir, "Resources", "layout", layout + ".axml")));

		static View Build(XElement e)
		{
			string name = e.Name.LocalName.Split('.').Last();
			// An element that names no stub view class becomes a plain View here, unlike Android's
			// layout inflater, which throws.
			var type = typeof(View).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(View).IsAssignableFrom(t)) ?? typeof(View);
			var view = (View)Activator.CreateInstance(type);
			view.Id = Attr(e, "id") is string id ? Id(id.Split('/')[1]) : 0;
			if (Attr(e, "menu") is string menu)
			{
				var menuView = new BottomNavigationMenuView();
				foreach (var item in XElement.Load(Path.Combine(AppDir, "Resources", "menu", menu.Split('/')[1] + ".xml")).Elements())
					menuView.Children.Add(new BottomNavigationItemView { ItemData = new MenuItem { ItemId = Id(Attr(item, "id").Split('/')[1]), IsChecked = menuView.ChildCount == 0 } });
				view.Children.Add(menuView);
			}
			foreach (var child in e.Elements()) view.Children.Add(Build(child));
			return view;
		}

		internal static T Service<T>(string action) where T : class => App.GetTypes()
			.Where(t => t.IsDefined(typeof(ServiceAttribute)) && t.GetCustomAttribute<IntentFilterAttribute>()?.Actions.Contains(action) == true)
			.Select(t => (T)Activator.CreateInstance(t)).FirstOrDefault();

		public static string Screen()
		{
			lock (ui)
			{
				var a = Top;
				if (a == null) return "screen: none, the app is not running";
				string s = $"screen: {a.GetType().Name} [{a.Layout}]";
				var bar = a.Find<Toolbar>();
				if (bar?.Visibility == ViewStates.Gone) s += " toolbar hidden";
				else if (bar != null) s += $" toolbar \"{a.ActionBar?.Title}\"" + (a.ActionBar?.Logo > 0 ? " logo " + Name("Drawable", a.ActionBar.Logo) : "") + (a.ActionBar?.HomeAsUp == true ? " up arrow" : "");
				var web = a.Find<WebView>();
				return web == null ? s : s + $" page {web.Url} \"{web.Title}\"";
			}
		}

		public static void Back() => Do(() => Top.OnBackPressed());
		public static void Up() => Do(() => Top.OnOptionsItemSelected(new MenuItem { ItemId = Android.Resource.Id.Home }));
		public static void Tab(string id) => Do(() => Top.Find<BottomNavigationView>().Select(Id(id)));
		public static void Link(string url) => Do(() => Top.Find<WebView>().FollowLink(url));
		public static void Press(string button) => Do(() => Dialog.Press(button));

		public static void Tap(string id) => Do(() =>
		{
			var view = Top.FindViewById(Id(id));
			if (view?.Visibility != ViewStates.Visible) throw new InvalidOperationException(id + " is not on the screen");
			view.PerformClick();
		});

		public static object Js(string method, params string[] args)
		{
			object answer = null;
			Do(() => answer = Top.Find<WebView>().Call("BelvevoApp", method, args));
			return answer;
		}

		public static void Push(string topic, string title, string body) => Do(() =>
		{
			if (Topics.Contains(topic))
				Service<Firebase.Messaging.FirebaseMessagingService>("com.google.firebase.MESSAGING_EVENT")?.OnMessageReceived(new Firebase.Messaging.RemoteMessage(title, body));
		});

		public static void OpenNotification()
		{
			var notice = Notice ?? throw new InvalidOperationException("no notification");
			if (notice.AutoCancel) Notice = null;
			Show("notification opened: " + notice.Title);
			Start(null, notice.ContentIntent.Intent, -1);
			WaitSplash();
		}
	}
}
