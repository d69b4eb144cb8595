/*
 * Shows the intro layout in portrait with no title bar; its only behaviour is a back button that
 * closes the screen.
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

namespace CALNELIA
{
	[Activity (Label = "IntroActivity", Theme="@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
	public class IntroActivity : Activity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			SetContentView (Resource.Layout.Intro);
			var back = FindViewById<ImageButton>(Resource.Id.imageButton1);
			// Finish ends this activity, so the previous activity on the back stack shows again.
			back.Click += (object sender, EventArgs e) => {
				Finish ();
			};

		}
	}
}
