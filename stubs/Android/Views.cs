// Stand-in for Xamarin.Android's Android.Views, Android.Widget and Android.Webkit, the design support library's
// BottomNavigationView and Android.Resource: the views the app's layouts hold and the members it calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Support.Design.Internal;
using Android.Views;
using AndroidHost;

namespace Android
{
	public static class Resource
	{
		public static class Id
		{
			public const int Home = 16908332;
		}
	}
}

namespace Android.Views
{
	public enum ViewStates { Visible, Gone = 8 }
	public enum WindowManagerFlags { Fullscreen = 1024 }
	public enum SoftInput { AdjustPan = 32 }

	public class View : Java.Lang.Object
	{
		internal readonly List<View> Children = new List<View>();
		public int Id { get; set; }
		public ViewStates Visibility { get; set; }
		public bool LongClickable { get; set; } = true;
		public event EventHandler Click;
		public int ChildCount => Children.Count;
		public View GetChildAt(int index) => Children.ElementAtOrDefault(index);
		internal void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
		internal View Find(Func<View, bool> match) => match(this) ? this : Children.Select(c => c.Find(match)).FirstOrDefault(v => v != null);
	}

	public interface IMenuItem
	{
		int ItemId { get; }
		bool IsChecked { get; }
	}

	class MenuItem : IMenuItem
	{
		public int ItemId { get; set; }
		public bool IsChecked { get; set; }
	}

	public class Window
	{
		/// <summary>
		/// This does nothing here, unlike Android, where it changes the window's layout flags.
		/// </summary>
		public void ClearFlags(WindowManagerFlags flags) { }
	}
}

namespace Android.Widget
{
	public class Toolbar : View { }
	public class ImageButton : View { }

	public enum ToastLength { Short, Long }

	public class Toast
	{
		string text;
		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
		public void Show() => Device.Show("toast: " + text);
	}
}

namespace Android.Webkit
{
	public class JavascriptInterfaceAttribute : Attribute { }

	public interface IValueCallback { }
	public class WebChromeClient : Java.Lang.Object { }

	public class WebSettings
	{
		public bool JavaScriptEnabled { get; set; }
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
	}

	public class WebView : View
	{
		const string Assets = "file:///android_asset/";
		readonly List<string> history = new List<string>();
		readonly Dictionary<string, object> bridges = new Dictionary<string, object>();
		WebViewClient client;

		public string Url { get; private set; }
		public string Title { get; private set; }
		public WebSettings Settings { get; } = new WebSettings();
		public WebChromeClient ChromeClient { get; private set; }

		public void SetWebViewClient(WebViewClient client) => this.client = client;
		public void SetWebChromeClient(WebChromeClient client) => ChromeClient = client;
		public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) => bridges[interfaceName] = obj;
		public void LoadUrl(string url) { history.Add(url); Open(url); }
		public bool CanGoBack() => history.Count > 1;
		public void ClearHistory() => history.Clear();
		/// <summary>
		/// No script runs and the callback is never called here, unlike Android's WebView; the call
		/// is only printed.
		/// </summary>
		public void EvaluateJavascript(string script, IValueCallback resultCallback) => Device.Show($"script run in {Url}: {script}");

		public void GoBack() => Device.Post(() =>
		{
			if (!CanGoBack()) return;
			history.RemoveAt(history.Count - 1);
			Open(history[^1]);
		});

		void Open(string url)
		{
			Url = url;
			string file = url.StartsWith(Assets) ? Path.Combine(Device.AppDir, "Assets", url.Substring(Assets.Length).Split('?')[0]) : null;
			if (file != null && !File.Exists(file))
			{
				Title = "Web page not available";
				Device.Show("page missing: " + url);
				return;
			}
			// Only asset URLs are read, and the title comes from the file's title tag. Any other
			// URL loads nothing and gets an empty title, unlike a real WebView.
			Title = file == null ? "" : Regex.Match(File.ReadAllText(file), "<title>(.*?)</title>").Groups[1].Value;
			Device.Show($"page loaded: {url} \"{Title}\"");
		}

		internal void FollowLink(string url)
		{
			if (client == null) Device.Start(null, new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)), -1);
			else if (!client.ShouldOverrideUrlLoading(this, url)) LoadUrl(url);
		}

		internal object Call(string interfaceName, string method, string[] args)
		{
			var obj = bridges[interfaceName];
			var m = obj.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length && x.IsDefined(typeof(JavascriptInterfaceAttribute)))
				?? throw new MissingMethodException(interfaceName, method);
			try { return m.Invoke(obj, args); }
			catch (TargetInvocationException e)
			{
				Device.Show($"script error: {e.InnerException.GetType().Name}: {e.InnerException.Message}");
				return null;
			}
		}
	}
}

namespace Android.Support.Design.Widget
{
	public class BottomNavigationView : View
	{
		public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

		internal void Select(int itemId)
		{
			var items = GetChildAt(0).Children.Select(v => (MenuItem)((BottomNavigationItemView)v).ItemData).ToList();
			var item = items.First(i => i.ItemId == itemId);
			items.ForEach(i => i.IsChecked = i == item);
			NavigationItemSelected?.Invoke(this, new NavigationItemSelectedEventArgs { Item = item });
		}

		public class NavigationItemSelectedEventArgs : EventArgs
		{
			public IMenuItem Item { get; internal set; }
		}
	}
}

namespace Android.Support.Design.Internal
{
	public class BottomNavigationMenuView : View
	{
		public bool mShiftingMode = true;
		/// <summary>
		/// This does nothing here, unlike the support library, where it rebuilds the item views;
		/// the shifting fields are only stored.
		/// </summary>
		public void UpdateMenuView() { }
	}

	public class BottomNavigationItemView : View
	{
		public IMenuItem ItemData { get; internal set; }
		public bool ShiftingMode { get; private set; } = true;
		public void SetShiftingMode(bool enabled) => ShiftingMode = enabled;
		public void SetChecked(bool @checked) => ((MenuItem)ItemData).IsChecked = @checked;
	}
}
