namespace TormeRa
{
	public partial class Resource
	{
		public partial class Drawable
		{
			public const int Belvevo = 2130837504;
			public const int Notify = 2130837505;
		}

		public partial class Id
		{
			public const int apachecordovaWebView = 2131296256;
			public const int bottom_navigation = 2131296257;
			public const int btn_logOut = 2131296258;
			public const int button1 = 2131296259;
			public const int customToolBar = 2131296260;
			public const int hybridWebView = 2131296261;
			public const int menu_calllist = 2131296262;
			public const int menu_dashboard = 2131296263;
			public const int menu_profile = 2131296264;
			public const int menu_search = 2131296265;
			public const int toolbar = 2131296266;
		}

		public partial class Layout
		{
			public const int HybridView = 2130903040;
			public const int Main = 2130903041;
			public const int Splash = 2130903042;
		}
	}
}
