/*
 * Lists saved downloads read from shared preferences and plays them. OnCreate hides the player
 * panel, wires the back and close buttons, then calls LoadDownloads. LoadDownloads parses the
 * stored string into one row per entry, each with a play icon and a title. Tapping an icon passes
 * its path to StartPlayer, which shows the panel and plays the file through the one shared player
 * field.
 */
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
		/// <summary>
		/// Stays null until the first play or back tap; after that, one instance is reused for
		/// every track.
		/// </summary>
		protected MediaPlayer player;
		
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			SetContentView (Resource.Layout.Downloads);

			var back = FindViewById<ImageButton>(Resource.Id.imageButton1);
			var close = FindViewById<ImageButton>(Resource.Id.imageButton2);
			var panel = FindViewById<LinearLayout>(Resource.Id.linearLayout3);
			panel.Visibility = ViewStates.Gone;
			close.Click += (object sender, EventArgs e) => {
				panel.Visibility = ViewStates.Gone;
				player.Stop ();
			};
			back.Click += (object sender, EventArgs e) => {
				if (player == null)
					player = new MediaPlayer ();
				else
					player.Stop ();
				Finish ();

			};
			LoadDownloads();

		}
		
		public void StartPlayer(string filePath)
		{
			var panel = FindViewById<LinearLayout>(Resource.Id.linearLayout3);
			panel.Visibility = ViewStates.Visible;
			if (player == null) {
				player = new Android.Media.MediaPlayer ();

				// Reset returns the player to its idle state, where SetDataSource is accepted.
				// Prepare then loads the file synchronously, before Start.
				player.Reset ();
				player.SetDataSource (filePath);
				player.Prepare ();
				player.Start ();
				player.SetAudioStreamType (Android.Media.Stream.Music);
				player.Completion += delegate {
					panel.Visibility = ViewStates.Gone;
				};
			}
			else
			{
				// Reset stops any current track so the same player can take a new source; each
				// call also adds another Completion handler.
				player.Reset ();
				player.SetDataSource (filePath);
				player.Prepare ();
				player.Start ();
				player.Completion += delegate {
					panel.Visibility = ViewStates.Gone;
				};
			}
		}
		public void LoadDownloads()
		{					
			// A null saved value, or an entry missing a marker, throws and ends the whole load
			// here; rows already added stay on screen.
			try
			{						
				var prefs = Application.Context.GetSharedPreferences("MK", FileCreationMode.Private);
				string saved = prefs.GetString("downs3", null);
				string[] entryEnd = {"{f}"};
				// Each entry ends with "{f}", so the split yields one more part than there are
				// entries, and the Length-1 bound skips that trailing part. For "A{f}B{f}" the
				// parts are "A", "B" and "", so two rows are built.
				string[] entries = saved.Split (entryEnd, StringSplitOptions.None);
				for (int d = 0; d < entries.Length-1; d++)
				{
					string[] nameMark = {"{n}"};
					string[] pathMark = {"{p}"};
					var list = FindViewById<LinearLayout>(Resource.Id.linearLayout2);
					LinearLayout.LayoutParams rowParams = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
					LinearLayout row = new LinearLayout (this);
					row.SetBackgroundColor (Color.Yellow);
					list.AddView (row, rowParams);		
					// The title is the text after the first "{n}" and the path is the text after
					// the first "{p}". For "{n}Song{n}{p}/a.mp3{p}" they are "Song" and "/a.mp3".
					string[] nameParts = entries [d].Split (nameMark, StringSplitOptions.None);
					string[] pathParts = entries [d].Split (pathMark, StringSplitOptions.None);
					LinearLayout line = new LinearLayout (this);
					line.SetBackgroundColor (Color.Yellow);
					line.Orientation = Orientation.Horizontal;
					line.SetGravity (GravityFlags.Left);
					LinearLayout.LayoutParams lineParams = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
					row.AddView (line, lineParams);
					ImageView play = new ImageView(this);
					play.Tag = pathParts[1];
					play.Click+= delegate {
							StartPlayer(play.Tag.ToString());
							var playing = FindViewById<TextView>(Resource.Id.textView2);
							playing.Text = nameParts[1];
					};
					// A failure to set the icon is ignored, so the row is still built.
					try
					{
						play.SetImageResource(Android.Resource.Drawable.IcMediaPlay);
					}
					catch
					{
					}
					LinearLayout.LayoutParams iconParams = new LinearLayout.LayoutParams (50,50);
					iconParams.SetMargins (10, 10, 10, 10);
					line.AddView (play,iconParams);
					TextView title = new TextView(this);
					title.Text = nameParts[1];
					title.SetTextColor (Color.Black);
					LinearLayout.LayoutParams titleParams = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
					titleParams.SetMargins (10, 10, 10, 10);
					line.AddView (title,titleParams);
					LinearLayout.LayoutParams gapParams = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.MatchParent, 10);
					LinearLayout gap = new LinearLayout (this);
					gap.SetBackgroundColor (Color.Transparent);
					list.AddView (gap, gapParams);	
				}
			}
			catch
			{}

		}
	}
}
