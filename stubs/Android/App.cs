// Stand-in for Xamarin.Android's Android.App, Android.Content, Android.OS and the small namespaces around them
// (Runtime, Util, Net, Media, Graphics) and the support library's AppCompatActivity and NotificationCompat:
// just the members the app calls, doing the device's part through AndroidHost.Device.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidHost;

namespace Android.App
{
	public class ActivityAttribute : Attribute
	{
		public string Label, Theme;
		public bool MainLauncher;
		public SoftInput WindowSoftInputMode;
		public ScreenOrientation ScreenOrientation;
	}

	public class ServiceAttribute : Attribute { }

	public class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) => Actions = actions;
		public string[] Actions { get; }
	}

	public enum Result { Canceled = 0, Ok = -1 }

	public class Application : Context
	{
		public static Context Context { get; } = new Application();
	}

	public class Activity : Context
	{
		internal Activity Caller;
		internal int RequestCode;
		internal Result ResultCode;
		internal Intent ResultData;
		internal View Content;
		internal string Layout;

		public Intent Intent { get; internal set; }
		public ActionBar ActionBar { get; private set; }
		public Window Window { get; } = new Window();

		protected internal virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
		protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual void OnBackPressed() => Finish();
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

		public void SetContentView(int layoutResID)
		{
			Layout = Device.Name("Layout", layoutResID);
			Content = Device.Inflate(Layout);
			Device.Show($"{GetType().Name} shows {Layout}");
		}

		public View FindViewById(int id) => Content?.Find(v => v.Id == id);
		public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
		internal T Find<T>() where T : View => Content?.Find(v => v is T) as T;
		/// <summary>
		/// The toolbar is ignored here and the activity gets a fresh ActionBar object, unlike
		/// Android, which wraps the given toolbar.
		/// </summary>
		public void SetActionBar(Toolbar toolbar) => ActionBar = new ActionBar();
		public void StartActivity(Intent intent) => Device.Start(this, intent, -1);
		public void StartActivityForResult(Intent intent, int requestCode) => Device.Start(this, intent, requestCode);
		public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }
		public void Finish() => Device.Finish(this);
		public void RunOnUiThread(Action action) => Device.Do(action);
	}

	public class ActionBar
	{
		internal int Logo;
		internal bool HomeAsUp;
		public string Title { get; set; }
		public void SetLogo(int resId) => Logo = resId;
		public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;
		public void SetHomeButtonEnabled(bool enabled) { }
	}

	public class AlertDialog
	{
		string title, message;
		readonly List<(string Text, EventHandler Handler)> buttons = new List<(string, EventHandler)>();

		public void SetTitle(string title) => this.title = title;
		public void SetMessage(string message) => this.message = message;
		public void SetButton(string text, EventHandler handler) => buttons.Add((text, handler));
		/// <summary>
		/// Both setters append in call order here, unlike Android, where SetButton fills the
		/// positive and SetButton2 the negative button slot.
		/// </summary>
		public void SetButton2(string text, EventHandler handler) => buttons.Add((text, handler));

		public void Show()
		{
			Device.Dialog = this;
			Device.Show($"dialog: {title}: {message} [{string.Join("] [", buttons.ConvertAll(b => b.Text))}]");
		}

		internal void Press(string text)
		{
			var handler = buttons.Find(b => b.Text == text).Handler ?? throw new ArgumentException("no button " + text);
			Device.Dialog = null;
			Device.Show("dialog closed with " + text);
			handler(this, EventArgs.Empty);
		}

		public class Builder
		{
			public Builder(Context context) { }
			public AlertDialog Create() => new AlertDialog();
		}
	}

	public enum NotificationImportance { High = 4 }
	public enum NotificationVisibility { Public = 1 }

	public class NotificationChannel
	{
		internal string Id, Name;
		public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; }
		public NotificationVisibility LockscreenVisibility { get; set; }
		public void EnableVibration(bool vibration) { }
	}

	public class Notification
	{
		internal int SmallIcon;
		internal Bitmap LargeIcon;
		internal string Title, Text, ChannelId;
		internal bool AutoCancel;
		internal Android.Net.Uri Sound;
		internal PendingIntent ContentIntent;
	}

	public class NotificationManager
	{
		public static NotificationManager FromContext(Context context) => new NotificationManager();

		public void CreateNotificationChannel(NotificationChannel channel)
		{
			lock (Device.Channels) Device.Channels.Add(channel.Id);
			Device.Show($"notification channel created: {channel.Id} \"{channel.Name}\"");
		}

		public void Notify(int id, Notification n)
		{
			// A notification on a channel that was never created is dropped. Only the last
			// notification is kept, whatever its id, unlike Android, which keeps one per id.
			lock (Device.Channels) if (!Device.Channels.Contains(n.ChannelId)) return;
			Device.Notice = n;
			Device.Show($"notification on {n.ChannelId}: \"{n.Title}\" \"{n.Text}\" small icon {Device.Name("Drawable", n.SmallIcon)}, large icon {n.LargeIcon.Name}, sound {n.Sound}" + (n.AutoCancel ? ", auto-cancel" : ""));
		}
	}

	public enum PendingIntentFlags { UpdateCurrent = 134217728 }

	public class PendingIntent
	{
		internal Intent Intent;
		/// <summary>
		/// The request code and flags are ignored here, unlike Android, where they decide whether
		/// an existing pending intent is reused and updated.
		/// </summary>
		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { Intent = intent };
	}
}

namespace Android.Content
{
	public class Context : Java.Lang.Object
	{
		public Context ApplicationContext => Android.App.Application.Context;
		public string PackageName => Device.Manifest("package");
		public PackageManager PackageManager => new PackageManager();
		public Resources Resources => new Resources();
	}

	[Flags]
	public enum ActivityFlags { ClearTop = 67108864 }

	public class Intent
	{
		readonly Dictionary<string, string> extras = new Dictionary<string, string>();
		internal Type Type;
		internal ActivityFlags Flags;
		internal string Data;
		public const string ActionView = "android.intent.action.VIEW";

		public Intent() { }
		public Intent(string action, Android.Net.Uri uri) => Data = uri.ToString();
		public Intent(Context packageContext, Type type) => Type = type;
		public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
		public string GetStringExtra(string name) => extras.GetValueOrDefault(name);
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation { Portrait = 1 }

	public class PackageInfo
	{
		public int VersionCode { get; internal set; }
	}

	public class PackageManager
	{
		/// <summary>
		/// The package name and flags are ignored here, and the version code is read from
		/// Properties/AndroidManifest.xml next to the app assembly, unlike Android, which looks up
		/// the installed package.
		/// </summary>
		public PackageInfo GetPackageInfo(string packageName, int flags) => new PackageInfo { VersionCode = int.Parse(Device.Manifest("versionCode")) };
	}
}

namespace Android.Content.Res
{
	public class Resources { }
}

namespace Android.OS
{
	public class Bundle { }

	public enum BuildVersionCodes { O = 26 }

	public static class Build
	{
		public static class VERSION
		{
			/// <summary>
			/// This is fixed at Oreo here, unlike Android, which reports the device's API level.
			/// </summary>
			public static BuildVersionCodes SdkInt => BuildVersionCodes.O;
		}
	}

	public class Handler
	{
		public bool PostDelayed(Action action, long delayMillis)
		{
			Task.Delay((int)delayMillis).ContinueWith(_ => Device.Do(action));
			return true;
		}
	}
}

namespace Android.Runtime
{
	public class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Util
{
	public static class Log
	{
		public static int Debug(string tag, string msg)
		{
			Device.Show($"log D/{tag}: {msg}");
			// This always returns 0 here, unlike Android, which returns the number of bytes
			// written.
			return 0;
		}
	}
}

namespace Android.Net
{
	public class Uri
	{
		readonly string uri;
		internal Uri(string uri) => this.uri = uri;
		public static Uri Parse(string uriString) => new Uri(uriString);
		public override string ToString() => uri;
	}
}

namespace Android.Media
{
	public enum RingtoneType { Notification = 2 }

	public static class RingtoneManager
	{
		public static Android.Net.Uri GetDefaultUri(RingtoneType type) => new Android.Net.Uri("content://settings/system/notification_sound");
	}
}

namespace Android.Graphics
{
	public class Bitmap
	{
		internal string Name;
	}

	public static class BitmapFactory
	{
		public static Bitmap DecodeResource(Resources res, int id) => new Bitmap { Name = Device.Name("Drawable", id) };
	}
}

namespace Android.Support.V7.App
{
	public class AppCompatActivity : Android.App.Activity { }
}

namespace Android.Support.V4.App
{
	public class NotificationCompat
	{
		public class Builder
		{
			readonly Android.App.Notification n = new Android.App.Notification();
			public Builder(Context context) { }
			public Builder SetSmallIcon(int icon) { n.SmallIcon = icon; return this; }
			public Builder SetLargeIcon(Bitmap icon) { n.LargeIcon = icon; return this; }
			public Builder SetContentTitle(string title) { n.Title = title; return this; }
			public Builder SetContentText(string text) { n.Text = text; return this; }
			public Builder SetChannelId(string channelId) { n.ChannelId = channelId; return this; }
			public Builder SetAutoCancel(bool autoCancel) { n.AutoCancel = autoCancel; return this; }
			public Builder SetSound(Android.Net.Uri sound) { n.Sound = sound; return this; }
			public Builder SetContentIntent(Android.App.PendingIntent intent) { n.ContentIntent = intent; return this; }
			public Android.App.Notification Build() => n;
		}
	}
}
