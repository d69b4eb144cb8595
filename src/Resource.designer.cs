#pragma warning disable 1591

namespace CALNELIA
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues()
		{
		}
		
		public partial class Attribute
		{
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7f020000
			public const int abs__ic_ab_back_holo_light = 2130837504;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7f060019
			public const int about = 2131099673;
			
			// aapt resource value: 0x7f06000b
			public const int ACT = 2131099659;
			
			// aapt resource value: 0x7f06000d
			public const int button1 = 2131099661;
			
			// aapt resource value: 0x7f060018
			public const int downs = 2131099672;
			
			// aapt resource value: 0x7f060013
			public const int EditText1 = 2131099667;
			
			// aapt resource value: 0x7f060001
			public const int imageButton1 = 2131099649;
			
			// aapt resource value: 0x7f060004
			public const int imageButton2 = 2131099652;
			
			// aapt resource value: 0x7f060012
			public const int imageView1 = 2131099666;
			
			// aapt resource value: 0x7f060000
			public const int linearLayout1 = 2131099648;
			
			// aapt resource value: 0x7f060007
			public const int linearLayout2 = 2131099655;
			
			// aapt resource value: 0x7f060003
			public const int linearLayout3 = 2131099651;
			
			// aapt resource value: 0x7f060010
			public const int linearLayout4 = 2131099664;
			
			// aapt resource value: 0x7f06000f
			public const int linearLayout5 = 2131099663;
			
			// aapt resource value: 0x7f06000e
			public const int linearLayout6 = 2131099662;
			
			// aapt resource value: 0x7f060011
			public const int linearLayout7 = 2131099665;
			
			// aapt resource value: 0x7f060014
			public const int logBox = 2131099668;
			
			// aapt resource value: 0x7f060015
			public const int logBox2 = 2131099669;
			
			// aapt resource value: 0x7f06000c
			public const int myButton = 2131099660;
			
			// aapt resource value: 0x7f060006
			public const int scrollView1 = 2131099654;
			
			// aapt resource value: 0x7f060017
			public const int SumbitButton = 2131099671;
			
			// aapt resource value: 0x7f060002
			public const int textView1 = 2131099650;
			
			// aapt resource value: 0x7f060005
			public const int textView2 = 2131099653;
			
			// aapt resource value: 0x7f060008
			public const int textView3 = 2131099656;
			
			// aapt resource value: 0x7f06000a
			public const int textView4 = 2131099658;
			
			// aapt resource value: 0x7f060009
			public const int textView5 = 2131099657;
			
			// aapt resource value: 0x7f060016
			public const int tranlation = 2131099670;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7f040000
			public const int Downloads = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int Intro = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int layout1 = 2130968578;
			
			// aapt resource value: 0x7f040004
			public const int list_item = 2130968580;
			
			// aapt resource value: 0x7f040003
			public const int Main = 2130968579;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public partial class Mipmap
		{
			
			// aapt resource value: 0x7f030000
			public const int Icon = 2130903040;
			
			static Mipmap()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap()
			{
			}
		}
		
		public partial class String
		{
			
			// aapt resource value: 0x7f050001
			public const int app_name = 2131034113;
			
			// aapt resource value: 0x7f050000
			public const int hello = 2131034112;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
	}
}
#pragma warning restore 1591
