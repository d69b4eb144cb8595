/*
 * Checks the start-up sync of the song list over FTP and the searches that use it. The server is
 * either running or pointed at an unreachable port, and the data folder is either empty or
 * pre-filled with an old list. Results are read from the log box, the field's suggestion adapter,
 * the ad image and the files in Music.
 */
using System;
using System.IO;
using System.Linq;
using Android.Widget;
using Xunit;

namespace CALNELIA.Tests
{
    public class SyncTests
    {
        /// <summary>
        /// Log line shown once a download finishes.
        /// </summary>
        const string Done = "بارگیری به پایان رسید";

        [Fact]
        public void StartUpSyncEnablesSearchSuggestsTheListAndShowsTheAd()
        {
            Phone.Synced();
            Assert.Equal("همسان سازی موفقیت آمیز بود", Phone.Log);
            Assert.True(Phone.View<Button>(Resource.Id.SumbitButton).Enabled);
            var adapter = Phone.View<AutoCompleteTextView>(Resource.Id.EditText1).Adapter;
            var names = Enumerable.Range(0, adapter.Count).Select(adapter.GetItem);
            // The adapter starts with an empty item, followed by the song names from the list in
            // order.
            Assert.Equal(new object[] { "", "Morning Rain", "Old Road" }, names.Take(3));
            Assert.Equal(File.ReadAllBytes(Phone.Served("web/ads.example/ad.png")), Phone.View<ImageView>(Resource.Id.imageView1).Bitmap.Bytes);
        }

        [Fact]
        public void SyncWithTheServerDownIsLoggedAndRandomLogsADownloadProblem()
        {
            Phone.LaunchWithTheServerDown();
            Phone.Until(() => Phone.Log == "در همسان سازی داده ها مشکل به وجود آمد");
            Assert.Null(Phone.View<AutoCompleteTextView>(Resource.Id.EditText1).Adapter);
            Phone.Tap(Phone.View<Button>(Resource.Id.SumbitButton));
            // With no list synced, the tap logs the problem at once, so no Until is needed.
            Assert.Equal("یه مشکلی در بارگیری هست", Phone.Log);
        }

        [Fact]
        public void SyncWithTheServerDownAndAnOldListSaysTheInternetIsOut()
        {
            // An old copy of the list is put in the data folder before start, so a failed sync
            // still enables search.
            Phone.LaunchWithTheServerDown(() => File.Copy(Phone.Served("ftp/Download/COMMAND.txt"), Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create) + "COMMAND1.txt"));
            Phone.Until(() => Phone.View<Button>(Resource.Id.SumbitButton).Enabled);
            Assert.Equal("اینترنت به ما وصل نیست.", Phone.Log);
        }

        [Fact]
        public void AKnownSongDownloadsFromItsLinkInTheList()
        {
            Phone.Synced();
            Phone.Search("Old Road");
            Phone.Until(() => Phone.Log == Done);
            Phone.Downloaded("old-road.mp3");
            Assert.Equal(new[] { "old-road.mp3" }, Phone.Listed());
        }

        [Fact]
        public void ARandomSongOfTheListDownloadsWhenTheFieldIsEmpty()
        {
            Phone.Synced();
            Phone.Tap(Phone.View<Button>(Resource.Id.SumbitButton));
            Phone.Until(() => Phone.Log == Done);
            // An empty field picks a random song. Exactly one file must land, and its link must be
            // in the list.
            string song = Assert.Single(Directory.GetFiles(Phone.Music));
            Assert.Contains("http://files.example/" + Path.GetFileName(song), File.ReadAllText(Phone.Served("ftp/Download/COMMAND.txt")));
            Phone.Downloaded(Path.GetFileName(song));
        }
    }
}
