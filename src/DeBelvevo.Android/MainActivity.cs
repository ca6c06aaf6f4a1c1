/*
 * Shows a splash layout, then compares a version string fetched over HTTP with the installed
 * version code. On a mismatch it clears the stored credentials and opens a notification page in a
 * secondary activity. Otherwise it builds a web view host with a bottom tab bar, and either opens
 * a login page in a secondary activity or loads the dashboard. Pages call back into native code
 * through a JavaScript bridge that reads and writes secure storage, opens more secondary
 * activities, and shows dialogs and toasts. The secure storage keys "isLoggedIn", "AuthKey",
 * "Name" and "CanGoback" are the state shared by the activity, the bridge and the secondary
 * activity. Push messages arrive through a Firebase messaging service that posts to a channel the
 * activity creates at startup.
 */
using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.Design.Widget;
using Android.Support.Design.Internal;
using Android.Webkit;
using Android.Runtime;
using Android.Widget;
using System;
using System.Net;
using System.IO;
using Android.Views;
using Android.Support.V4.App;
using Android.Graphics;
using Android.Media;
using Firebase.Iid;
using Firebase.Messaging;
using Android.Util;
using System.Threading.Tasks;
using Java.Lang;
using Java.Interop;
using Plugin.SecureStorage;
using System.Timers;

namespace TormeRa
{
    /// <summary>
    /// This is the launcher activity and is locked to portrait. AdjustPan pans the window when the
    /// soft keyboard opens instead of resizing the layout.
    /// </summary>
    [Activity(Label = "@string/app_name",WindowSoftInputMode = SoftInput.AdjustPan, Theme = "@style/BelvevoTheme", MainLauncher = true, ScreenOrientation =ScreenOrientation.Portrait)]
    public class MainActivity : AppCompatActivity
    {
        /// <summary>
        /// Tracks which bottom tab is current, from 1 to 4 in the order of the cases in
        /// btmNav_ItemSelected. It starts at 1 (dashboard), so selecting the dashboard tab first
        /// does nothing.
        /// </summary>
        private int TabIndex = 1;
        /// <summary>
        /// Set by the first back press once the web view has no history left. A handler clears it
        /// 2000 ms later, so only a second press within that window exits.
        /// </summary>
        private bool doubleBackToExitPressedOnce = false;

        /// <summary>
        /// Sets the splash layout first, then defers the version check to a one-shot timer.
        /// System.Timers raises Elapsed on a thread pool thread, so the blocking HTTP call does not
        /// hold the UI thread. UI work inside the handler is marshalled back with RunOnUiThread.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Splash);

            // Because AutoReset is false, Elapsed fires exactly once, 500 ms after Start.
            Timer timer = new Timer();
            timer.Interval = 500; // HERE IS THE ITME IN MILLISECOND
            timer.AutoReset = false;
            timer.Elapsed += delegate {
                // The version code is turned into a string so it can be compared as text with the
                // server body. For example, version code 12 becomes "12".
                string strAppVer = global::Android.App.Application.Context.ApplicationContext.PackageManager.GetPackageInfo(global::Android.App.Application.Context.ApplicationContext.PackageName, 0).VersionCode.ToString();
                string strAndroidMeta = GetAndroidMeta();

                // GetAndroidMeta returns "0" on any exception, so a failed request takes the
                // normal branch. The comparison is an exact string match: a body of "12" matches
                // version code 12, but "13" or "12 " does not.
                if (strAndroidMeta != "0" && strAndroidMeta != strAppVer)
                {
                    // Clears the credentials and sets the login flag to "N", so the next launch
                    // goes through the login page.
                    CrossSecureStorage.Current.SetValue("Name", string.Empty);
                    CrossSecureStorage.Current.SetValue("AuthKey", string.Empty);
                    CrossSecureStorage.Current.SetValue("isLoggedIn", "N");
                    CrossSecureStorage.Current.SetValue("CanGoback", "N");

                    Intent subActivity = new Intent(this, typeof(SubActivity));
                    subActivity.PutExtra("Url", "file:///android_asset/www/Notification.html");
                    subActivity.PutExtra("ReturnUrl", string.Empty);
                    subActivity.PutExtra("ShowHistory", "N");
                    subActivity.PutExtra("Title", string.Empty);
                    // OnActivityResult special-cases only request code 0. For 22 it only reloads
                    // the web view from the result's ReturnUrl extra.
                    StartActivityForResult(subActivity, 22);
                }
                else
                {
                    // The Elapsed handler is off the UI thread, so every view operation below must
                    // run through RunOnUiThread.
                    RunOnUiThread(() =>
                    {
                        // Replaces the splash with the main layout. The FindViewById lookups here
                        // and in the other handlers depend on this layout being set.
                        SetContentView(Resource.Layout.Main);
                        

                        WebView webView = FindViewById<WebView>(Resource.Id.apachecordovaWebView);
                        // AppWbClient keeps bundled asset URLs inside this web view and sends
                        // other URLs to external apps.
                        webView.SetWebViewClient(new AppWbClient(this));
                        webView.Settings.JavaScriptEnabled = true;
                        SetActionBar(FindViewById<Toolbar>(Resource.Id.customToolBar));
                        this.ActionBar.Title = string.Empty;
                        this.ActionBar.SetLogo(Resource.Drawable.Belvevo);

                        BottomNavigationView btm_Nav = FindViewById<BottomNavigationView>(Resource.Id.bottom_navigation);
                        // Turns off shifting on the menu view and on each item, through
                        // SetShiftMode below.
                        SetShiftMode(btm_Nav, false, false);
                        // Exposes the bridge to page scripts under the global name "BelvevoApp".
                        webView.AddJavascriptInterface(new WebViewJavaScriptInterface(this), "BelvevoApp");

                        btm_Nav.NavigationItemSelected += btmNav_ItemSelected;
                        ImageButton btn_logOut = FindViewById<ImageButton>(Resource.Id.btn_logOut);
                        btn_logOut.Click += btnLogOut_Click;

                        webView.LongClickable = false;

                        // The single | evaluates both lookups. A missing key (null) and "N" both
                        // count as logged out.
                        if (CrossSecureStorage.Current.GetValue("isLoggedIn", null) == null | CrossSecureStorage.Current.GetValue("isLoggedIn", null) == "N")
                        {
                            // Holds "CanGoback" at "N" while the login page is in front.
                            // OnActivityResult sets it to "Y" when request code 0 returns.
                            CrossSecureStorage.Current.SetValue("CanGoback", "N");

                            Intent subActivity = new Intent(this, typeof(SubActivity));
                            subActivity.PutExtra("Url", "file:///android_asset/www/Login.html");
                            subActivity.PutExtra("ReturnUrl", "file:///android_asset/www/Dashboard.html");
                            subActivity.PutExtra("ShowHistory", "N");
                            subActivity.PutExtra("Title", string.Empty);
                            // Request code 0 marks the login flow for OnActivityResult. The
                            // "ReturnUrl" extra names the page to show after sign-in.
                            StartActivityForResult(subActivity, 0);
                        }
                        else
                        {
                            CrossSecureStorage.Current.SetValue("CanGoback", "Y");
                            webView.LoadUrl("file:///android_asset/www/Dashboard.html");
                        }
                    });

                }

                
            };

            timer.Start();


            // DeleteInstanceId does blocking network work, so it runs on a background task.
            // Deleting the instance ID discards the current token before the device subscribes to
            // the "news" topic.
            Task.Run(() =>
            {
                var app = FirebaseInstanceId.Instance;
                app.DeleteInstanceId();
                FirebaseMessaging.Instance.SubscribeToTopic("news");
            });
            // The channel must exist before the Notification service posts on URGENT_CHANNEL on
            // Android 8 and later.
            CreateNotificationChannel();

        }
        /// <summary>
        /// Makes a synchronous GET and returns the whole response body as a string. Any exception
        /// yields "0", which OnCreate treats as "nothing to compare"; GetResponse raises a
        /// WebException for an HTTP error status. Because the call blocks, OnCreate runs it from
        /// the timer thread.
        /// </summary>
        public string GetAndroidMeta()
        {
            try
            {
                string strURI = "http://api.vendor.example/User/GetAndroidMeta";
                HttpWebRequest myHttpWebReq = (HttpWebRequest)WebRequest.Create(strURI);
                // Responses sent with gzip encoding are decompressed before the body is read.
                myHttpWebReq.AutomaticDecompression = DecompressionMethods.GZip;
                using (WebResponse myWebResp = myHttpWebReq.GetResponse())
                {
                    using (Stream myStream = myWebResp.GetResponseStream())
                    {
                        using (StreamReader myStreamReader = new StreamReader(myStream))
                        {
                            string result = myStreamReader.ReadToEnd();

                            return result;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
               return "0";    
            }
        }
        /// <summary>
        /// Notification channels exist only from API 26 (O), so older versions skip this block.
        /// High importance with public lock-screen visibility lets the full notification show on
        /// the lock screen.
        /// </summary>
        public void CreateNotificationChannel()
        {
            NotificationManager notificationManager = NotificationManager.FromContext(this);
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                NotificationImportance importance = NotificationImportance.High;
                var notificationChannel = new NotificationChannel(Notification.URGENT_CHANNEL, Notification.CHANNEL_NAME, importance) {
                    LockscreenVisibility = NotificationVisibility.Public
                };
                notificationChannel.EnableVibration(true);
                notificationManager.CreateNotificationChannel(notificationChannel);
            }
        }
        /// <summary>
        /// Steps the web view back one page. If it can then go no further back, the double-press
        /// rule decides whether to exit. When no web view is found, the ?. calls yield null, null
        /// != true holds, and the exit logic still runs.
        /// </summary>
        public override void OnBackPressed()
        {
            WebView webView = FindViewById<WebView>(Resource.Id.apachecordovaWebView);
            webView?.GoBack();

            if (webView?.CanGoBack() != true)
            {
                if (doubleBackToExitPressedOnce)
                {
                    base.OnBackPressed();
                    // base.OnBackPressed finishes the activity. JavaSystem.Exit then ends the
                    // whole process.
                    Java.Lang.JavaSystem.Exit(0);
                }
                else
                {
                    doubleBackToExitPressedOnce = true;
                    Toast.MakeText(this, "Press back button again to exit.", ToastLength.Short).Show();
                    // A Handler created without a looper binds to the current thread's looper.
                    // OnBackPressed runs on the UI thread, so the reset runs there.
                    new Handler().PostDelayed(() => { doubleBackToExitPressedOnce = false; }, 2000);
                }
            }

        }

        /// <summary>
        /// Clears four keys, including "UsrType", which the bridge's LogOut leaves alone, then ends
        /// the process. The next launch finds "isLoggedIn" set to "N" and opens the login page.
        /// </summary>
        public void btnLogOut_Click(object Sender, EventArgs e)
        {
            CrossSecureStorage.Current.SetValue("Name", string.Empty);
            CrossSecureStorage.Current.SetValue("UsrType", string.Empty);
            CrossSecureStorage.Current.SetValue("isLoggedIn", "N");
            CrossSecureStorage.Current.SetValue("AuthKey", string.Empty);
            
            Java.Lang.JavaSystem.Exit(0);
        }
        /// <summary>
        /// Each case returns early if its tab is already current; otherwise it records the tab,
        /// clears the web view history and loads that tab's page. For example, tapping search while
        /// TabIndex is 1 sets it to 3 and loads Search.html, and tapping search again does nothing.
        /// </summary>
        private void btmNav_ItemSelected(object Sender, BottomNavigationView.NavigationItemSelectedEventArgs e)
        {

            WebView webView = FindViewById<WebView>(Resource.Id.apachecordovaWebView);
            switch (e.Item.ItemId)
            {
                case Resource.Id.menu_dashboard:
                    if (TabIndex == 1)
                        return;
                    TabIndex = 1;
                    webView.ClearHistory();
                    webView.LoadUrl("file:///android_asset/www/Dashboard.html");
                    break;
                case Resource.Id.menu_calllist:
                    if (TabIndex == 2)
                        return;
                    TabIndex = 2;
                    webView.ClearHistory();
                    webView.LoadUrl("file:///android_asset/www/CallList.html?Status=A");
                    break;
                case Resource.Id.menu_search:
                    if (TabIndex == 3)
                        return;
                    TabIndex = 3;
                    webView.ClearHistory();
                    webView.LoadUrl("file:///android_asset/www/Search.html");
                    break;
                case Resource.Id.menu_profile:
                    if (TabIndex == 4)
                        return;
                    TabIndex = 4;
                    webView.ClearHistory();
                    webView.LoadUrl("file:///android_asset/www/Profile.html");
                    break;
            }
        }

        /// <summary>
        /// Any request code reaches the reload step. Code 0 (login) also sets "CanGoback" to "Y". A
        /// non-empty "ReturnUrl" in the result is loaded into the main web view, which is how a
        /// secondary page sends the user to a page on return.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (requestCode == 0)
            {
                CrossSecureStorage.Current.SetValue("CanGoback", "Y");
            }
            if (data.GetStringExtra("ReturnUrl") != string.Empty)
            {
                WebView webView = FindViewById<WebView>(Resource.Id.apachecordovaWebView);
                webView.LoadUrl(data.GetStringExtra("ReturnUrl"));
            }
        }
        /// <summary>
        /// Reaches into the menu view's non-public "mShiftingMode" field through Java reflection,
        /// then sets shifting on each item view. Any exception, such as the field being absent, is
        /// swallowed and leaves the bar unchanged.
        /// </summary>
        public void SetShiftMode(BottomNavigationView bottomNavigationView, bool enableShiftMode, bool enableItemShiftMode)
        {
            try
            {
                // The menu view is expected as the bar's first child. If it is not there, the
                // method returns without changes.
                var menuView = bottomNavigationView.GetChildAt(0) as BottomNavigationMenuView;
                if (menuView == null)
                {
                    return;
                }
                var mShiftingMode = menuView.Class.GetDeclaredField("mShiftingMode");
                mShiftingMode.Accessible = true;
                mShiftingMode.SetBoolean(menuView, enableShiftMode);
                // Accessibility is restored and the Java field handle is released once the value
                // is written.
                mShiftingMode.Accessible = false;
                mShiftingMode.Dispose();

                for (var i = 0; i < menuView.ChildCount; i++)
                {
                    var item = menuView.GetChildAt(i) as BottomNavigationItemView;
                    if (item != null)
                    {
                        item.SetShiftingMode(enableItemShiftMode);
                        // Re-applies each item's checked state after its shifting mode changes, so
                        // the selected item keeps its look. UpdateMenuView then refreshes the bar.
                        item.SetChecked(item.ItemData.IsChecked);
                    }
                }
                menuView.UpdateMenuView();
            }
            catch (System.Exception)
            {

            }
        }
    }
    /// <summary>
    /// Methods marked with both Export and JavascriptInterface can be called from page script.
    /// Android runs these calls on a web view background thread, not the UI thread, which is why
    /// SetHomeScreen and the confirm dialog use RunOnUiThread. Finish, Redirect and the
    /// three-argument ShowAlert cast the context to SubActivity, so they work only when the bridge
    /// was built with one.
    /// </summary>
    public class WebViewJavaScriptInterface : Java.Lang.Object
    {

        /// <summary>
        /// The hosting activity. It is used for intents, dialogs, toasts and view lookups.
        /// </summary>
        Context context;


        /** Instantiate the interface and set the context */
        public WebViewJavaScriptInterface(Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// Delegates to the hosting activity's back handling and always returns true.
        /// </summary>
        [Export]

        [JavascriptInterface]

        public bool Finish()
        {
            ((SubActivity)context).OnBackPressed();
            return true;
        }
        /// <summary>
        /// Returns Ok with the SubActivity's strReturnUrl as "ReturnUrl", then finishes. The
        /// caller's OnActivityResult then loads that URL if it is non-empty; if it holds the
        /// dashboard URL passed at login, for instance, the main view shows the dashboard.
        /// </summary>
        [Export]

        [JavascriptInterface]

        public bool Redirect()
        {
            Intent data = new Intent();
            data.PutExtra("ReturnUrl", ((SubActivity)context).strReturnUrl);

            // Activity finished ok, return the data  
            ((SubActivity)context).SetResult(Result.Ok, data);
            ((SubActivity)context).Finish();
            return true;
        }
        /// <summary>
        /// Opens another secondary page with request code 10 and always passes "ShowHistory" as
        /// "N". The result reaches the context activity's OnActivityResult.
        /// </summary>
        [Export]

        [JavascriptInterface]
        public bool ShowActivity(string Url, string ReturnUrl, string Title)
        {
            Intent subActivity = new Intent(context, typeof(SubActivity));
            subActivity.PutExtra("Url", Url);
            subActivity.PutExtra("ReturnUrl", ReturnUrl);
            subActivity.PutExtra("ShowHistory", "N");
            subActivity.PutExtra("Title", Title);
            ((Activity)context).StartActivityForResult(subActivity, 10);
            return true;
        }
        /// <summary>
        /// The OK handler is empty, so the button only dismisses the dialog. Title and message are
        /// set on the created dialog rather than on the builder.
        /// </summary>
        [Export]

        [JavascriptInterface]
        public bool ShowAlert(string Title, string Message)
        {
            var builder = new Android.App.AlertDialog.Builder(context);
            var dialog = builder.Create();
            dialog.SetTitle(Title);
            dialog.SetMessage(Message);
            dialog.SetButton("OK", (c, ev) =>
            {

            });
            dialog.Show();
            return true;
        }


        /// <summary>
        /// "Yes" runs ScriptToRun in the SubActivity's hybrid web view, and "No" only dismisses.
        /// The method returns false at once, before the user answers, because the dialog does not
        /// block; script gets the answer only through ScriptToRun.
        /// </summary>
        [Export]

        [JavascriptInterface]
        public bool ShowAlert(string Title, string Message, string ScriptToRun)
        {
            var builder = new Android.App.AlertDialog.Builder(context);
            var dialog = builder.Create();
            dialog.SetTitle(Title);
            dialog.SetMessage(Message);
            dialog.SetButton("Yes", (c, ev) =>
            {
                Activity objAct = ((SubActivity)context);
                // EvaluateJavascript must run on the UI thread. RunOnUiThread runs the action at
                // once when already on it, and the null callback discards the script's result.
                objAct.RunOnUiThread(() =>
                {
                    WebView webView = (WebView)objAct.FindViewById(Resource.Id.hybridWebView);
                    webView.EvaluateJavascript(ScriptToRun, null);
                });
            });
            dialog.SetButton2("No", (c, ev) =>
            {
                
            });
            dialog.Show();
            return false;
        }
        [Export]

        [JavascriptInterface]


        public bool ShowToast(string Message)
        {
            // The toast uses the long duration.
            Toast.MakeText(context, Message, ToastLength.Long).Show();
            return true;
        }

        
        /// <summary>
        /// Message is not used. This rebuilds the toolbar, leaves fullscreen mode, reattaches
        /// AppWbClient and a default chrome client to the main web view, and loads the call list
        /// filtered by Status=A.
        /// </summary>
        [Export]

        [JavascriptInterface]

        public bool SetHomeScreen(string Message)
        {
            Activity objAct = (Activity)context;

            objAct.RunOnUiThread(() =>
            {
                objAct.SetActionBar(objAct.FindViewById<Toolbar>(Resource.Id.customToolBar));
                objAct.ActionBar.Title = string.Empty;
                objAct.Window.ClearFlags(WindowManagerFlags.Fullscreen);
                objAct.ActionBar.SetLogo(Resource.Drawable.Belvevo);

                WebView webView = (WebView)objAct.FindViewById(Resource.Id.apachecordovaWebView);
                webView.SetWebViewClient(new AppWbClient(objAct));
                webView.Settings.JavaScriptEnabled = true;
                webView.SetWebChromeClient(new WebChromeClient());
                webView.LoadUrl("file:///android_asset/www/CallList.html?Status=A");
            });
            return true;
        }
        /// <summary>
        /// Stores the name and key and sets "isLoggedIn" to "Y", which OnCreate checks on the next
        /// launch to skip the login page.
        /// </summary>
        [Export]

        [JavascriptInterface]

        public bool SetAuth(string Name, string AuthKey)
        {
            CrossSecureStorage.Current.SetValue("Name", Name);
            CrossSecureStorage.Current.SetValue("AuthKey", AuthKey);
            CrossSecureStorage.Current.SetValue("isLoggedIn", "Y");
            return true;
        }
        /// <summary>
        /// Returns null if no key was ever stored, and an empty string after either logout path.
        /// </summary>
        [Export]

        [JavascriptInterface]

        public string GetAuth()
        {
            return CrossSecureStorage.Current.GetValue("AuthKey", null);
        }
        [Export]

        [JavascriptInterface]

        public string GetName()
        {
            return CrossSecureStorage.Current.GetValue("Name", null);
        }

        /// <summary>
        /// Clears three keys but leaves "UsrType", and unlike the logout button it does not end the
        /// process. The page decides what to show next.
        /// </summary>
        [Export]

        [JavascriptInterface]

        public bool LogOut()
        {

            CrossSecureStorage.Current.SetValue("Name", string.Empty);
            CrossSecureStorage.Current.SetValue("AuthKey", string.Empty);
            CrossSecureStorage.Current.SetValue("isLoggedIn", "N");
            return true;
        }


    }
    /// <summary>
    /// Returns true for every navigation, so the web view never loads a URL on its own. Asset URLs
    /// are loaded explicitly into the same view, and other URLs go to the system as ACTION_VIEW
    /// intents.
    /// </summary>
    public class AppWbClient : WebViewClient
    {
        public AppWbClient(Activity mActivity)
        {
            _mActivity = mActivity;
        }
        [Obsolete]
        #pragma warning disable CS0618 // Type or member is obsolete
        public override bool ShouldOverrideUrlLoading(global::Android.Webkit.WebView view, string url)
        {
            string scheme = "hybrid:";
            if (url.StartsWith(scheme))
            {
                string[] urlParts = url.Substring(scheme.Length).Split('/');
                string sClassname = urlParts[0];
            }
            else if (url.StartsWith("file:///android_asset/"))
            {
                // Loading the URL here and returning true keeps bundled pages in this view.
                view.LoadUrl(url);
            }
            else
            {
                // Hands the URL to whichever app handles its scheme, for example a browser for an
                // http link.
                _mActivity.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
            }

            return true;
        }
        #pragma warning restore CS0618 // Type or member is obsolete

        /// <summary>
        /// The activity used to start external view intents.
        /// </summary>
        Activity _mActivity;

    }

    /// <summary>
    /// Registered for MESSAGING_EVENT, so Firebase delivers messages here. When the app is in the
    /// background, messages with a notification payload are shown by the system tray without
    /// reaching OnMessageReceived.
    /// </summary>
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class Notification : FirebaseMessagingService
    {
        // URGENT_CHANNEL is the channel ID and CHANNEL_NAME is the name users see. MainActivity
        // creates the channel with both, and SetChannelId must use the same ID.
        public const string URGENT_CHANNEL = "High";
        public const string CHANNEL_NAME = "Urgent";
        public override void OnMessageReceived(RemoteMessage message)
        {

            base.OnMessageReceived(message);

            // Uses the title and body from the message's notification payload.
            ShowNotification(message.GetNotification().Title, message.GetNotification().Body);
        }


        // Tapping the notification opens MainActivity, and ClearTop closes any activities above an
        // existing instance. Request code 0 with UpdateCurrent reuses one PendingIntent. Notify
        // always uses ID 0, so each new message replaces the previous notification rather than
        // adding another.
        public void ShowNotification(string Title, string Content)
        {
            NotificationManager notificationManager = NotificationManager.FromContext(this);

            Intent intent = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            PendingIntent pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.UpdateCurrent);

            Android.Net.Uri defaultSoundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
            // SetChannelId is required for delivery on Android 8 and later. SetAutoCancel removes
            // the notification once it is tapped.
            var notificationBuilder = new Android.Support.V4.App.NotificationCompat.Builder(this)
           .SetSmallIcon(Resource.Drawable.Notify)
           .SetLargeIcon(BitmapFactory.DecodeResource(Resources, Resource.Drawable.Belvevo))
           .SetContentTitle(Title)
           .SetContentText(Content)
           .SetChannelId(URGENT_CHANNEL)
           .SetAutoCancel(true)
           .SetSound(defaultSoundUri)
           .SetContentIntent(pendingIntent);


            
            notificationManager.Notify(0, notificationBuilder.Build());
        }
    }


    /// <summary>
    /// The refreshed token is only written to the debug log. Delivery to this device depends on the
    /// "news" topic subscription made in OnCreate.
    /// </summary>
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    class MyFirebaseIdService : FirebaseInstanceIdService
    {
        public override void OnTokenRefresh()
        {
            base.OnTokenRefresh();
            Log.Debug("Refreshed Token: ", FirebaseInstanceId.Instance.Token);
        }
    }
}
