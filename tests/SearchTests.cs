/*
 * Runs searches end to end against the test FTP and web servers. Each test starts from Synced,
 * types a name, and then either waits for the song file in Music or taps the submit button again
 * to cancel. Results are checked in the downloaded bytes, the FTP list file, the Downloads screen
 * and the web server's request log.
 */
using System.IO;
using Android.Widget;
using Xunit;

namespace CALNELIA.Tests
{
    public class SearchTests
    {
        /// <summary>
        /// The web server appends each request it gets to web.log, so queries can be checked after
        /// the fact.
        /// </summary>
        static string WebLog => File.ReadAllText(Phone.Served("web.log"));

        [Fact]
        public void ASearchDownloadsANewSongAndTheFtpListHoldsIt()
        {
            Phone.Synced();
            Phone.Search("Silver River");
            Phone.Downloaded("silver-river.mp3");
            // A new song is appended to the served list as {c}name{c}{l}link{l}{f}.
            Assert.EndsWith("{c}Silver River{c}{l}http://files.example/silver-river.mp3{l}{f}", File.ReadAllText(Phone.Served("ftp/Download/COMMAND.txt")));
            Assert.Equal(new[] { "silver-river.mp3" }, Phone.Listed());
        }

        [Fact]
        public void TheToggleSwitchesTheQueryWordsAndASecondSearchDownloadsToo()
        {
            Phone.Synced();
            var toggle = Phone.View<Button>(Resource.Id.tranlation);
            Phone.Tap(toggle);
            // Each tap flips the label. With "اگ" the query words are download+mp3, and with "فا"
            // they are the Persian words checked below.
            Assert.Equal("اگ", toggle.Text);
            Phone.Search("Night Train");
            Phone.Downloaded("night-train.mp3");
            Phone.Tap(toggle);
            Assert.Equal("فا", toggle.Text);
            Phone.Search("Silver River");
            Phone.Downloaded("silver-river.mp3");
            Assert.Contains("q=Night Train+download+mp3&", WebLog);
            Assert.Contains("q=Silver River+دانلود+اهنگ&", WebLog);
        }

        /// <summary>
        /// While busy, the submit button shows the cancel label, and tapping it cancels. The test
        /// then waits for the given log line and checks that the field is enabled and empty and the
        /// label is back.
        /// </summary>
        static void CancelResetsTheScreen(string log)
        {
            var button = Phone.View<Button>(Resource.Id.SumbitButton);
            Assert.Equal("بی خیال", button.Text);
            Phone.Tap(button);
            Phone.Until(() => Phone.Log == log);
            var field = Phone.View<AutoCompleteTextView>(Resource.Id.EditText1);
            Assert.True(field.Enabled);
            Assert.Equal("", field.Text);
            Assert.Equal("یا بخت یا اقبال", button.Text);
        }

        [Fact]
        public void CancelDuringASearchResetsTheScreen()
        {
            Phone.Synced();
            Phone.Search("Blue Lake");
            // Waiting until the query reaches the web server makes the cancel land during the
            // search, not before it.
            Phone.Until(() => WebLog.Contains("q=Blue Lake+"));
            CancelResetsTheScreen("بی خیال شدی");
        }

        [Fact]
        public void SearchingAgainRightAfterACancelDownloads()
        {
            Phone.Synced();
            Phone.Search("Silver River");
            // This second tap comes at once, while the first search is still running, so it
            // cancels it.
            Phone.Tap(Phone.View<Button>(Resource.Id.SumbitButton));
            Phone.Search("Silver River");
            Phone.Downloaded("silver-river.mp3");
        }

        [Fact]
        public void CancelDuringADownloadWritesAndListsNoFile()
        {
            Phone.Synced();
            Phone.Search("Old Road");
            // A percent in logBox2 shows the download is under way. Cancelling then must leave
            // Music empty and the list bare.
            Phone.Until(() => Phone.View<TextView>(Resource.Id.logBox2).Text.EndsWith("%"));
            CancelResetsTheScreen("بارگیری متوقف شد");
            Assert.Empty(Directory.GetFiles(Phone.Music));
            Assert.Empty(Phone.Listed());
        }
    }
}
