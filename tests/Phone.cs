using System;
using System.IO;
using System.Threading;
using Android.App;
using Android.Views;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CALNELIA.Tests
{
    // Drives the app on the stand-in phone as a person would, with a fresh data folder and storage each launch.
    static class Phone
    {
        public static string Home, Music;

        public static void Launch(Action beforeStart = null)
        {
            string dir = Directory.CreateTempSubdirectory("phone").FullName;
            Home = dir + "/home/";
            Music = dir + "/sdcard/Music";
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", dir + "/sdcard");
            beforeStart?.Invoke();
            Host.Launch(typeof(MainActivity).Assembly);
        }

        public static Activity Top => Host.Invoke(() => Host.Top);
        public static T View<T>(int id) where T : View => Host.Invoke(() => Host.Top.FindViewById<T>(id));
        public static void Tap(View view) => Host.Invoke(() => view.PerformClick());

        public static void Until(Func<bool> shown, int seconds = 30)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!Host.Invoke(shown))
            {
                Assert.True(DateTime.Now < end, "the screen never showed what was awaited");
                Thread.Sleep(50);
            }
        }
    }
}
