/*
 * Drives the About and Downloads screens through Phone. Each test launches on a fresh data folder,
 * taps views by resource id and waits with Until for the activity change a tap posts. The
 * Downloads tests fill the list by calling MainActivity's private addDownload with
 * marker-delimited entries. They then read the rows and play icons under linearLayout2.
 */
using System.Linq;
using System.Reflection;
using Android.Media;
using Android.Views;
using Android.Widget;
using Xunit;

namespace CALNELIA.Tests
{
    public class ScreensTests
    {
        [Fact]
        public void AboutOpensIntroAndItsButtonReturns()
        {
            Phone.Launch();
            Phone.Tap(Phone.View<ImageButton>(Resource.Id.about));
            Phone.Until(() => Phone.Top is IntroActivity);
            Phone.Tap(Phone.View<ImageButton>(Resource.Id.imageButton1));
            Phone.Until(() => Phone.Top is MainActivity);
        }

        /// <summary>
        /// Calls the method directly on the calling thread, not through Host.Invoke. Each entry is
        /// {n}name{n}{p}path{p}{f}.
        /// </summary>
        static void AddDownload(string entry) =>
            typeof(MainActivity).GetMethod("addDownload", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Phone.Top, new object[] { entry });

        /// <summary>
        /// The play icon is found by its Tag, which holds the track path. Single throws if no icon
        /// or more than one carries that path.
        /// </summary>
        static View PlayIcon(string path) => Phone.All(Phone.View<LinearLayout>(Resource.Id.linearLayout2)).OfType<ImageView>().Single(icon => (string)icon.Tag == path);

        [Fact]
        public void DownloadsListsTracksAndPlaysTheTappedOne()
        {
            Phone.Launch();
            AddDownload("{n}one.mp3{n}{p}/music/one.mp3{p}{f}");
            AddDownload("{n}two.mp3{n}{p}/music/two.mp3{p}{f}");
            Assert.Equal(new[] { "one.mp3", "two.mp3" }, Phone.Listed());
            var panel = Phone.View<LinearLayout>(Resource.Id.linearLayout3);
            Assert.Equal(ViewStates.Gone, panel.Visibility);

            Phone.Tap(PlayIcon("/music/two.mp3"));
            Assert.Equal(ViewStates.Visible, panel.Visibility);
            Assert.Equal("two.mp3", Phone.View<TextView>(Resource.Id.textView2).Text);
            Assert.Equal("/music/two.mp3", MediaPlayer.Playing.DataSource);

            Phone.Tap(Phone.View<ImageButton>(Resource.Id.imageButton2));
            Assert.Equal(ViewStates.Gone, panel.Visibility);
            Assert.Null(MediaPlayer.Playing);

            Phone.Tap(PlayIcon("/music/one.mp3"));
            // Closing from the play panel must stop playback and return to the main screen.
            Phone.Tap(Phone.View<ImageButton>(Resource.Id.imageButton1));
            Assert.Null(MediaPlayer.Playing);
            Phone.Until(() => Phone.Top is MainActivity);
        }

        [Fact]
        public void AnEntryLackingItsPathKeepsTheRowsBeforeIt()
        {
            Phone.Launch();
            // The middle entry has no {p}path{p}. Only the row before it is expected, so three.mp3
            // after it is dropped too.
            AddDownload("{n}one.mp3{n}{p}/music/one.mp3{p}{f}{n}broken.mp3{n}{f}{n}three.mp3{n}{p}/music/three.mp3{p}{f}");
            Assert.Equal(new[] { "one.mp3" }, Phone.Listed());
        }
    }
}
