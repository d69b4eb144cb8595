using System;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Views;
using Android.Widget;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CALNELIA.Tests
{
    // Drives the app on the stand-in phone as a person would, with a fresh data folder and storage each launch.
    static class Phone
    {
        public static string Music;

        public static void Launch(Action beforeStart = null)
        {
            string dir = Directory.CreateTempSubdirectory("phone").FullName;
            Music = dir + "/sdcard/Music";
            Environment.SetEnvironmentVariable("HOME", dir + "/home/");
            Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", dir + "/sdcard");
            beforeStart?.Invoke();
            Host.Launch(typeof(MainActivity).Assembly);
        }

        // Launches with the FTP server out of reach; beforeStart runs first, with the new data folder in place.
        public static void LaunchWithTheServerDown(Action beforeStart = null)
        {
            string served = Environment.GetEnvironmentVariable("FTP_HOST");
            Launch(() => { beforeStart?.Invoke(); Environment.SetEnvironmentVariable("FTP_HOST", "ftp://127.0.0.1:1/"); });
            Environment.SetEnvironmentVariable("FTP_HOST", served);
        }

        static string seed;

        // Launches with the list synced from the FTP stand-in, as it was when the stand-ins started, and its ad shown.
        public static void Synced()
        {
            string list = Served("ftp/Download/COMMAND.txt");
            seed ??= File.ReadAllText(list);
            File.WriteAllText(list, seed);
            Launch();
            Until(() => Host.Top.FindViewById<ImageView>(Resource.Id.imageView1).Bitmap != null);
        }

        // Types the name in the field once it is enabled again, and taps the button.
        public static void Search(string name)
        {
            var field = View<AutoCompleteTextView>(Resource.Id.EditText1);
            Until(() => field.Enabled);
            Host.Invoke(() => field.Text = name);
            Tap(View<Button>(Resource.Id.SumbitButton));
        }

        public static string Log => View<TextView>(Resource.Id.logBox).Text;
        public static string Served(string path) => Path.Combine(Environment.GetEnvironmentVariable("STANDINS"), path);

        // Waits until the song lands in Music whole, and checks it holds the bytes that the web stand-in served.
        public static void Downloaded(string file)
        {
            byte[] served = File.ReadAllBytes(Served("web/files.example/" + file));
            string path = Path.Combine(Music, file);
            Until(() => File.Exists(path) && new FileInfo(path).Length == served.Length);
            Assert.Equal(served, File.ReadAllBytes(path));
        }

        public static View[] All(View view) => new[] { view }.Concat((view as ViewGroup)?.Views.SelectMany(All) ?? new View[0]).ToArray();

        // The track names that the Downloads screen lists.
        public static string[] Listed()
        {
            Tap(View<ImageButton>(Resource.Id.downs));
            Until(() => Host.Top is DownloadsActivity);
            return All(View<LinearLayout>(Resource.Id.linearLayout2)).OfType<TextView>().Select(row => row.Text).ToArray();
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
                Thread.Sleep(10);
            }
        }
    }
}
