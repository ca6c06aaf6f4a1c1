/*
 * Shows a web page in a WebView, configured by intent extras: the URL, a title that shows or hides
 * the toolbar, a flag for a button that opens a nested copy of this activity, and a return URL. On
 * back, it either exits the process or returns that URL to the caller, depending on a stored
 * "CanGoback" value.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Webkit;

namespace TormeRa
{
	[Activity(Label = "SubActivity", Theme = "@style/BelvevoTheme", ScreenOrientation = ScreenOrientation.Portrait)]
	public class SubActivity : Activity
	{
		public string strReturnUrl;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.HybridView);

			var webView = FindViewById<WebView>(Resource.Id.hybridWebView);
			webView.Settings.JavaScriptEnabled = true;
			webView.LoadUrl(Intent.GetStringExtra("Url"));
			strReturnUrl = Intent.GetStringExtra("ReturnUrl");

			ImageButton imgBtn;
			// Only an exactly empty Title hides the toolbar; a missing extra gives null, so the
			// else branch runs with no title.
			if (Intent.GetStringExtra("Title") == string.Empty)
			{
				Toolbar toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
				toolbar.Visibility = ViewStates.Gone;
			}
			else
			{
				SetActionBar(FindViewById<Toolbar>(Resource.Id.toolbar));
				ActionBar.Title = Intent.GetStringExtra("Title");
				ActionBar.SetDisplayHomeAsUpEnabled(true);
				ActionBar.SetHomeButtonEnabled(true);
			}

			// The BelvevoApp JavaScript bridge is added only for pages loaded from bundled assets.
			if (Intent.GetStringExtra("Url").StartsWith("file:///android_asset/"))
				webView.AddJavascriptInterface(new WebViewJavaScriptInterface(this), "BelvevoApp");

			imgBtn = FindViewById<ImageButton>(Resource.Id.button1);
			if (Intent.GetStringExtra("ShowHistory") == "Y")
			{
				imgBtn.Click += btnImg_Click;
			}
			else
			{
				imgBtn.Visibility = ViewStates.Gone;
			}
		}
		public void btnImg_Click(object Sender, EventArgs e)
		{
			// Opens a fixed page in a child SubActivity with no return URL and no history button,
			// using request code 10.
			Intent intent = new Intent(this, typeof(SubActivity));
			intent.PutExtra("Url", "https://www.google.com");
			intent.PutExtra("ReturnUrl", "");
			intent.PutExtra("ShowHistory", "N");
			intent.PutExtra("Title", "Sub sub");
			StartActivityForResult(intent, 10);
		}

		public override void OnBackPressed()
		{
			// A missing or "N" value ends the whole process; any other value finishes this
			// activity with an Ok result carrying strReturnUrl.
			if (Plugin.SecureStorage.CrossSecureStorage.Current.GetValue("CanGoback") == null | Plugin.SecureStorage.CrossSecureStorage.Current.GetValue("CanGoback") == "N")
			{
				Java.Lang.JavaSystem.Exit(0);
				return;
			}
			Intent intent = new Intent();
			intent.PutExtra("ReturnUrl", strReturnUrl);
			SetResult(Result.Ok, intent);
			Finish();
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			var id = item.ItemId;
			// The action bar's up arrow takes the same path as the back button.
			if (id == Android.Resource.Id.Home)
			{
				OnBackPressed();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}
	}
}
