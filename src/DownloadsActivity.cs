using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Net;
using Android.Provider;
using Android.Media;
using System.IO;

namespace CALNELIA
{
	[Activity (Label = "DownloadsActivity", Theme="@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class DownloadsActivity : Activity
	{
		protected MediaPlayer player;
		
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			// The layout must be inflated before any FindViewById call below, or those lookups
			// return null.
			SetContentView (Resource.Layout.Downloads);

			var Jam = FindViewById<ImageButton>(Resource.Id.imageButton1);
			var Clo = FindViewById<ImageButton>(Resource.Id.imageButton2);
			var Pl = FindViewById<LinearLayout>(Resource.Id.linearLayout3);
			// The player panel stays hidden until a track is tapped; StartPlayer shows it again.
			Pl.Visibility = ViewStates.Gone;
			Clo.Click += (object sender, EventArgs e) => {
				Pl.Visibility = ViewStates.Gone;
				player.Stop ();
			};
			// Stops any playback before this screen closes.
			Jam.Click += (object sender, EventArgs e) => {
				if (player == null)
					player = new MediaPlayer ();
				else
					player.Stop ();
				Finish ();

			};
			LOADGUI();

		}
		
		public void StartPlayer(string filePath)
		{
			var VA = FindViewById<LinearLayout>(Resource.Id.linearLayout3);
			VA.Visibility = ViewStates.Visible;
			// Reset returns a reused player to the idle state, where SetDataSource is accepted;
			// Prepare blocks until the file is ready to start.
			if (player == null) {
				player = new Android.Media.MediaPlayer ();

				player.Reset ();
				player.SetDataSource (filePath);
				player.Prepare ();
				player.Start ();
				player.SetAudioStreamType (Android.Media.Stream.Music);
				// When the track ends on its own, the panel hides.
				player.Completion += delegate {
					VA.Visibility = ViewStates.Gone;
				};
			}
			else
			{
				player.Reset ();
				player.SetDataSource (filePath);
				player.Prepare ();
				player.Start ();
				player.Completion += delegate {
					VA.Visibility = ViewStates.Gone;
				};
			}
		}
		public void LOADGUI()
		{					
			try
			{						
				var prefs = Application.Context.GetSharedPreferences("MK", FileCreationMode.Private);
				// Saved tracks are one string of entries, each ending in "{f}", so the last split
				// piece is empty and the loop skips it. If nothing is stored, Split throws on null
				// and the list stays empty.
				string downsget = prefs.GetString("downs3", null);
				string[] sepd = {"{f}"};
				string[] D = downsget.Split (sepd, StringSplitOptions.None);
				for (int d = 0; d < D.Length-1; d++)
				{
					string[] sepdn = {"{n}"};
					string[] sepdp = {"{p}"};
					var DOW = FindViewById<LinearLayout>(Resource.Id.linearLayout2);
					LinearLayout.LayoutParams parms = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
					LinearLayout n1 = new LinearLayout (this);
					n1.SetBackgroundColor (Color.Yellow);
					DOW.AddView (n1, parms);		
					// Index 1 of each split is the track name after "{n}" and the file path after
					// "{p}". An entry lacking either throws, and the rows already added stay.
					string[] DNP = D [d].Split (sepdn, StringSplitOptions.None);
					string[] PD = D [d].Split (sepdp, StringSplitOptions.None);
					LinearLayout n11 = new LinearLayout (this);
					n11.SetBackgroundColor (Color.Yellow);
					n11.Orientation = Orientation.Horizontal;
					n11.SetGravity (GravityFlags.Left);
					LinearLayout.LayoutParams params3 = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
					n1.AddView (n11, params3);
					ImageView IMG = new ImageView(this);
					// The path rides on the tag so the click handler plays this row's file.
					IMG.Tag = PD[1];
					IMG.Click+= delegate {
							StartPlayer(IMG.Tag.ToString());
							var Nq = FindViewById<TextView>(Resource.Id.textView2);
							Nq.Text = DNP[1];
					};
					try
					{
						IMG.SetImageResource(Android.Resource.Drawable.IcMediaPlay);
					}
					catch
					{
					}
					LinearLayout.LayoutParams p = new LinearLayout.LayoutParams (50,50);
					p.SetMargins (10, 10, 10, 10);
					n11.AddView (IMG,p);
					TextView TV = new TextView(this);
					TV.Text = DNP[1];
					TV.SetTextColor (Color.Black);
					LinearLayout.LayoutParams p1 = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
					p1.SetMargins (10, 10, 10, 10);
					n11.AddView (TV,p1);
					// A 10-pixel transparent strip separates rows.
					LinearLayout.LayoutParams parms1 = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.MatchParent, 10);
					LinearLayout n2 = new LinearLayout (this);
					n2.SetBackgroundColor (Color.Transparent);
					DOW.AddView (n2, parms1);	
				}
			}
			catch
			{}

		}
	}
}
