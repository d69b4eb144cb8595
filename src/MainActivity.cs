/*
 * Keeps a shared song list in sync with an FTP server and downloads songs, either from a stored
 * link or by scraping search results for an mp3. At startup bw3 fetches the list file, and its
 * completion handler loads the names into the autocomplete box and shows an optional image. The
 * submit button has three paths: it uses a stored link through FindInList, picks a random stored
 * link, or starts bw1. bw1 scrapes a Bing results page into links, then bw2 fetches each linked
 * page and hands it to findMp3, and nextPage moves to the next results page when nothing fits. The
 * many public fields are state shared by the UI handlers and all three workers, and the done and
 * done2 flags are what stop their loops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Net;
using System.Security.Cryptography;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Provider;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Views.InputMethods;
using Android.Graphics;

namespace CALNELIA
{
    [Activity(Label = "MK", MainLauncher = true, Icon = "@mipmap/icon", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MainActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // Handlers are attached before any worker starts. Only bw3 gets a completion callback,
            // so bw1 and bw2 chain by calling RunWorkerAsync on each other directly.
            bw1.DoWork += bw1dowork;
            bw1.WorkerSupportsCancellation = true;

            bw2.DoWork += bw2dowork;
            bw2.WorkerSupportsCancellation = true;

            bw3.DoWork += bw3dowork;
            bw3.RunWorkerCompleted += bw3ac;
            bw3.WorkerSupportsCancellation = true;

            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Main);
            // The list sync starts only after the layout is set, because its completion handler
            // looks up views in this layout. The submit button is enabled in bw3ac.
            bw3.RunWorkerAsync();

            AutoCompleteTextView info = FindViewById<AutoCompleteTextView>(Resource.Id.EditText1);
            Button language = FindViewById<Button>(Resource.Id.tranlation);
            Button button = FindViewById<Button>(Resource.Id.SumbitButton);
            ImageButton downloadbutton = FindViewById<ImageButton>(Resource.Id.downs);
            ImageButton about = FindViewById<ImageButton>(Resource.Id.about);
            ImageView image = FindViewById<ImageView>(Resource.Id.imageView1);

            // The ad image stays hidden until showAd finds a non-empty image link.
            image.Visibility = ViewStates.Gone;
 
            about.Click += (object sender, EventArgs e) => {
               this.StartActivity(typeof(IntroActivity));
            };

            downloadbutton.Click += (object sender, EventArgs e) => {
                this.StartActivity(typeof(DownloadsActivity));
            };

            // Typing switches from random mode to search mode. Clearing the box only restores the
            // random label; pickRandom stays false until the cancel branch or a finished download
            // sets it back to true.
            info.TextChanged += (object sender, Android.Text.TextChangedEventArgs e) => {
                if (info.Text != "")
                {
                    pickRandom = false;
                    button.Enabled = true;
                    button.Text = "بگرد";
                }
                else
                {
                    button.Text = "یا بخت یا اقبال";
                }
            };
            // The button label records which phrase is appended to the search query. A label
            // matching neither value leaves searchWords unchanged.
            language.Click += (object sender, EventArgs e) => {
                string fa = "فا";
                string eng = "اگ";
                if (language.Text == eng)
                {
                    language.Text = fa;
                    searchWords = "دانلود+اهنگ";
                    log("فارسی شد");
                }
                else if (language.Text == fa)
                {
                    language.Text = eng;
                    searchWords = "download+mp3";
                    log("انگلیسی شد");
                }
            };
            button.Click += (object sender, EventArgs e) => {
                // An exact match with a stored name skips the web search and uses that entry's
                // link. The non-empty check excludes the empty placeholder at the start of
                // songNames. The label check means that a press while work is running falls
                // through to cancel instead.
                if (songNames.Contains(info.Text) && info.Text != "" && button.Text != "بی خیال")
                {
                    log("در حال بارگیری");
                    songName = info.Text;
                    btlog("بی خیال");
                    FindInList();
                }
                else
                {
                    // Both idle labels start new work, so the shared search state is reset before
                    // either path runs.
                    if (button.Text == "بگرد" || button.Text == "یا بخت یا اقبال")
                    {
                        info.Enabled = false;
                        done2 = false;
                        ra = 0;
                        source2 = "";
                        dl = "";
                        // The first results page is requested with an empty pageQuery. nextFirst
                        // therefore starts at the offset of the second page: the first call to
                        // nextPage appends &first=11 and advances nextFirst to 21.
                        nextFirst = 11;
                        pageQuery = "";
                        linkIndex = 1;
                        done = false;
                        songName = "";
                        fileName = "";
                        if (!pickRandom)
                        {
                            songName = info.Text;
                            don = true;
                            // CancelAsync only raises a flag, and bw2dowork checks it once on
                            // entry. The IsBusy guard is needed because RunWorkerAsync throws on a
                            // worker that is already running.
                            bw2.CancelAsync();
                            if (!bw1.IsBusy) bw1.RunWorkerAsync();
                        }
                        else
                        {

                            // Entries look like {c}name{c}{l}url{l}{f}, so splitting the whole
                            // text at {l} puts URLs at odd indices. For example,
                            // "{c}a{c}{l}u1{l}{f}{c}b{c}{l}u2{l}{f}" gives ["{c}a{c}", "u1",
                            // "{f}{c}b{c}", "u2", "{f}"]. If the chosen piece has no http, the
                            // following piece is used as the URL.
                            string[] linkMark = { "{l}" };
                            int len = songNames.Count();
                            Random random = new Random();
                            // Random.Next excludes its upper bound, so pick falls between 0 and
                            // len-2. len counts the empty placeholder name as well.
                            int pick = random.Next(0, len - 1);
                            string a = listText.Split(linkMark, StringSplitOptions.None)[pick];
                            if (a.Contains("http"))
                            {
                                dl = a;
                                downloadSong();
                            }
                            else
                            {
                                dl = listText.Split(linkMark, StringSplitOptions.None).ElementAtOrDefault(pick + 1);
                                downloadSong();
                            }
                        }
                        // From now on the label marks busy state, and the next press goes to the
                        // cancel branch.
                        button.Text = "بی خیال";
                    }
                    else if (button.Text == "بی خیال")
                    {
                        // The cancel branch clears the shared state. Setting done and done2 to
                        // true makes the loops in findMp3 and bw2dowork stop at their next check,
                        // since the CancelAsync calls only set flags.
                        pickRandom = true;
                        done2 = false;
                        ra = 0;
                        source2 = "";
                        dl = "";
                        nextFirst = 11;
                        pageQuery = "";
                        for (int i = 0; i < links.Length; i++)
                        {
                            links[i] = "";
                        }
                        done = false;
                        fileName = "";
                        songName = "";
                        ihc = true;
                        good = "";
                        don = false;
                        cancled = false;
                        info.Enabled = true;
                        linkIndex = 1;
                        bw1.CancelAsync();
                        bw2.CancelAsync();
                        condi = false;
                        don = false;
                        button.Text = "یا بخت یا اقبال";
                        log("بی خیال شدی");
                        log2("");
                        done = true;
                        info.Text = "";
                        done2 = true;
                        // An in-flight download is cancelled through the current WebClient. Its
                        // completion handler then sees Cancelled and runs its own reset path.
                        if (isdownloadbusy)
                        {
                            isdownloadbusy = false;
                            cancled = true;
                            webClient.CancelAsync();
                            log2("");
                            log("");
                        }
                    }


                }
            };
        }

        /// <summary>
        /// Downloads synchronously on the calling thread and returns null when no bytes arrive or
        /// they don't decode. Network exceptions reach the caller; showAd catches them.
        /// </summary>
        private Android.Graphics.Bitmap GetImageBitmapFromUrl(string url)
        {
            Android.Graphics.Bitmap imageBitmap = null;

            using (var webClient = new WebClient())
            {
                var imageBytes = webClient.DownloadData(url);
                if (imageBytes != null && imageBytes.Length > 0)
                {
                    imageBitmap = Android.Graphics.BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                }
            }

            return imageBitmap;
        }
        /// <summary>
        /// Fills songNames from the local list file. Text after the last {f} is skipped. Each
        /// entry's name is the piece between its first two {c}: "{c}a{c}{l}u{l}" splits into ["",
        /// "a", "{l}u{l}"], giving "a". An entry without {c} throws, which stops parsing and skips
        /// setting the adapter, although names added so far stay in the list.
        /// </summary>
        private void loadList()
        {
            try
            {
                string[] nameMark = { "{c}" };
                string[] entryEnd = { "{f}" };
                listText = System.IO.File.ReadAllText(documents + "COMMAND1.txt");
                string[] entries = listText.Split(entryEnd, StringSplitOptions.None);
                for (int i = 0; i < entries.Length - 1; i++)
                {
                    string[] parts = entries[i].Split(nameMark, StringSplitOptions.None);
                    songNames.Add(parts[1]);
                }

                AutoCompleteTextView box1 = FindViewById<AutoCompleteTextView>(Resource.Id.EditText1);
                ArrayAdapter<string> adapter = new ArrayAdapter<string>(this, Resource.Layout.list_item, songNames);
                box1.Adapter = adapter;

            }
            catch
            {
                log("در همسان سازی داده ها مشکل به وجود آمد");
            }
        }

        

        /// <summary>
        /// True means the next submit picks a random stored link instead of searching.
        /// </summary>
        private bool pickRandom = true;
        /// <summary>
        /// The list starts with an empty placeholder, which the adapter also offers and the random
        /// pick counts.
        /// </summary>
        private List<string> songNames = new List<string>() { "" };

        /// <summary>
        /// The image link is the text between the first two {ta} markers of the list file. A
        /// missing marker, a network error or a bad image is swallowed, so the screen simply stays
        /// without an image.
        /// </summary>
        public void showAd()
        {
            try
            {
                ImageView image = FindViewById<ImageView>(Resource.Id.imageView1);
                string text = System.IO.File.ReadAllText(documents + "COMMAND1.txt");
                string[] adMark = { "{ta}" };
                string textLink = text.Split(adMark, StringSplitOptions.None)[1];
                if (textLink != "")
                {
                    image.Visibility = ViewStates.Visible;
                    Android.Graphics.Bitmap bit = GetImageBitmapFromUrl(textLink);
                    image.SetImageBitmap(bit);
                }

            }
            catch
            {
            }
        }
        /// <summary>
        /// Appends an entry in the same format that loadList and FindInList parse, using the
        /// current dl as the link, so dl must be set first. It then replaces the remote list with
        /// the whole local file by deleting it and uploading again.
        /// </summary>
        private void Command(string name)
        {
            string entry = "{c}" + name + "{c}{l}" + dl + "{l}{f}";
            System.IO.File.AppendAllText(documents + "COMMAND1.txt", entry);
            MPFree_Alpha.ftp server = new MPFree_Alpha.ftp(ftphost, "FTP_USER", "FTP_PASSWORD");
            server.delete("/Download/COMMAND.txt");
            server.upload("/Download/COMMAND.txt", documents + "COMMAND1.txt");
        }
        /// <summary>
        /// Runs whether or not the sync succeeded. After a failure, loadList reads whatever local
        /// copy already exists. The success message is skipped when bw3dowork has set Cancel.
        /// </summary>
        private void bw3ac(object sender, RunWorkerCompletedEventArgs e)
        {
            Button button = FindViewById<Button>(Resource.Id.SumbitButton);
            if (!e.Cancelled) log("همسان سازی موفقیت آمیز بود");
            RunOnUiThread(() =>
             {
                 button.Enabled = true;
             });
            loadList();
            showAd();
        }

        /// <summary>
        /// Walks links from linkIndex. Fragments that contain http but not video or /images/ are
        /// fetched into source2, and findMp3 runs synchronously on this worker. done2 is set before
        /// findMp3, so after a fetched page the next pass sets linkIndex to the end and exits,
        /// unless findMp3 has reset done2.
        /// </summary>
        private void bw2dowork(object sender, DoWorkEventArgs e)
        {
            if (bw2.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                if (!done2)
                {
                    while (linkIndex < links.Length)
                    {
                        if (!done2)
                        {
                            try
                            {
                                if (links[linkIndex].Contains("http") && !links[linkIndex].Contains("video") && !links[linkIndex].Contains("/images/"))
                                {
                                    log("در حال برقراری ارتباط با سرور");
                                    System.Uri uri = new System.Uri(links[linkIndex]);
                                    WebRequest webRequest = WebRequest.Create(uri);
                                    webRequest.Method = "GET";
                                    try
                                    {
                                        using (var sr = new StreamReader(webRequest.GetResponse().GetResponseStream()))
                                        {
                                            source2 = sr.ReadToEnd();
                                            done2 = true;
                                            findMp3();
                                            e.Cancel = true;
                                        }
                                    }
                                    catch
                                    {
                                        // A failed fetch leaves done2 false, so the loop goes on
                                        // to the next fragment.
                                        done2 = false;
                                        e.Cancel = true;
                                    }
                                }
                            }
                            catch { }
                            linkIndex++;
                        }
                        else
                        {
                            linkIndex = links.Length;
                        }
                    }
                    // Only when every fragment is used up without a chosen download does the
                    // search move to the next results page.
                    if (linkIndex == links.Length && !done)
                    {
                        nextPage();
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites the local list file with the server copy. On failure it reports a lost
        /// connection and sets Cancel, which suppresses the success message in bw3ac.
        /// </summary>
        private void bw3dowork(object sender, DoWorkEventArgs e)
        {
            if (bw3.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                try
                {
                    MPFree_Alpha.ftp server = new MPFree_Alpha.ftp(ftphost, "FTP_USER", "FTP_PASSWORD");
                    server.download("/Download/COMMAND.txt", documents + "COMMAND1.txt");


                }
                catch
                {
                    log("اینترنت به ما وصل نیست.");
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Called from bw2 when a page yields nothing. Offsets advance by 10 (11, 21, 31 and so
        /// on), and links and the flags are cleared before bw1 scrapes the next page.
        /// </summary>
        private void nextPage()
        {
            bw1.CancelAsync();
            pageQuery = "&first=" + nextFirst.ToString();
            nextFirst += 10;
            linkIndex = 1;
            done = false;
            done2 = false;
            ra = 0;
            source2 = "";
            dl = "";
            links = new string[] { "" };
            bw1.RunWorkerAsync();
        }
        /// <summary>
        /// Does nothing while a download is running or once done is set. Split at "&lt;a", element
        /// 0 is the text before the first anchor and is skipped. Every anchor with href is joined
        /// into one string, which is then split at double quotes, so quoted attribute values become
        /// candidates. good keeps the last anchor that mentions a download.
        /// </summary>
        private void findMp3()
        {
            if (!isdownloadbusy)
            {
                if (!done)
                {
                    log("داریم دنبال مورچه ها میگردیم");
                    try
                    {
                        string all = "";
                        string[] anchor = { "<a" };
                        char[] quote = { '\"' };
                        int index = 1;
                        int m = 1;
                        string[] pieces;
                        pieces = new string[] { "" };
                        string[] anchors = source2.Split(anchor, StringSplitOptions.None);
                        while (index < anchors.Length && !done)
                        {
                            if (!done)
                            {
                                if (anchors[index].Contains("href"))
                                {
                                    if (anchors[index].Contains("download") || anchors[index].Contains("Download") || anchors[index].Contains("دانلود"))
                                    {
                                        good = anchors[index];
                                    }
                                    all = all + anchors[index];
                                    pieces = all.Split(quote);

                                }
                                index++;
                            }
                        }
                        while (m < pieces.Length && !done)
                        {
                            if (!done)
                            {
                                // A candidate must be an http URL containing format and must not
                                // contain .jpg or htm.
                                if (pieces[m].Contains("http") && pieces[m].Contains(format) && !pieces[m].Contains(".jpg") && !pieces[m].Contains("htm"))
                                {
                                    log("همسان سازی داده ها");
                                    WebClient webClient = new WebClient();
                                    // Opening and closing the stream is only a way to get the
                                    // response headers. A missing Content-Length passes null to
                                    // Convert.ToInt64, which returns 0, so the candidate is
                                    // rejected. Only bodies over 3,000,000 bytes count as a song.
                                    webClient.OpenRead(pieces[m]).Close();
                                    Int64 bytes_total = Convert.ToInt64(webClient.ResponseHeaders["Content-Length"]);
                                    if (bytes_total > 3000000)
                                    {
                                        log("در حال بارگیری");
                                        dl = pieces[m];
                                        // Setting m and index to the lengths ends both loops. m is
                                        // then incremented to pieces.Length + 1, so the no-match
                                        // branch below is skipped.
                                        m = pieces.Length;
                                        index = anchors.Length;
                                        done = true;
                                        done2 = true;
                                        Command(songName);
                                        downloadSong();
                                    }
                                }
                                m++;
                            }
                        }
                        // The scan reached the end with no hit: advance to the next fragment and
                        // run bw2 again.
                        if (m == pieces.Length)
                        {
                            linkIndex++;
                            done = false;
                            done2 = false;
                            bw2.RunWorkerAsync();
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Appends one record to the "downs3" string in the "MK" preferences. On first use
        /// GetString returns null, and null + name yields just name. Commit writes synchronously.
        /// </summary>
        private void addDownload(string name)
        {
            string saved = "";
            try
            {
                ISharedPreferences getPreferences = Android.App.Application.Context.GetSharedPreferences("MK", FileCreationMode.Private);
                saved = getPreferences.GetString("downs3", null);

            }
            catch
            {
            }
            ISharedPreferences pref = Android.App.Application.Context.GetSharedPreferences("MK", FileCreationMode.Private);
            ISharedPreferencesEditor editor = pref.Edit();
            editor.PutString("downs3", saved + name);
            editor.Commit();


        }
        /// <summary>
        /// Can be called from worker threads, because the text change is posted through
        /// RunOnUiThread. Errors are swallowed.
        /// </summary>
        private void log(string text)
        {
            try
            {
                TextView tv = FindViewById<TextView>(Resource.Id.logBox);
                RunOnUiThread(() => { tv.Text = text; });
            }
            catch
            {

            }
        }
        private void log2(string text)
        {
            TextView tv = FindViewById<TextView>(Resource.Id.logBox2);
            RunOnUiThread(() => { tv.Text = text; });
        }
        /// <summary>
        /// Only the first bw1 run of the activity logs the start message. It is never reset, so
        /// later searches and next-page runs show the waiting message.
        /// </summary>
        private bool first = true;
        private void bw1dowork(object sender, DoWorkEventArgs e)
        {

            if (first)
            {
                log("مورچه خوار کارشو شروع کرد");
                first = false;
            }
            else
            {
                log("انگار به زمان بیشتری نیاز داریم...");
            }
            done = false;
            done2 = false;
            ra = 0;
            source2 = "";
            links = new string[] { "" };
            string url = "http://www.bing.com/search?q=" + songName + "+" + searchWords + pageQuery + "&FORM=PERE";
            WebRequest webRequest = WebRequest.Create(url);
            webRequest.Method = "GET";
            string page = "";
            try
            {
                using (var sr = new StreamReader(webRequest.GetResponse().GetResponseStream()))
                {
                    page = sr.ReadToEnd();
                }
            }
            catch
            {
                // A failed fetch restores the search label and returns without starting bw2. info
                // stays disabled.
                log("مطمئنی که به اینترنت وصلی؟");
                btlog("بگرد");
                ihc = false;
                return;
            }
            string all = "";
            string[] anchor = { "<a" };
            char[] quote = { '\"' };
            int index = 1;

            // Empty pieces are dropped. index runs from 1 to Length-1 but reads anchors[index -
            // 1], so elements 0 through Length-2 are examined.
            string[] anchors = page.Split(anchor, StringSplitOptions.RemoveEmptyEntries);
            while (index < anchors.Length)
            {
                if (!done)
                {
                    if (anchors[index - 1].Contains("href"))
                    {
                        // Anchors mentioning the search engine, video or social sites are left out
                        // of the candidate links.
                        if (!anchors[index - 1].Contains("bing") && !anchors[index - 1].Contains("vevo") && !anchors[index - 1].Contains("vimeo") && !anchors[index - 1].Contains("microsoft") && !anchors[index - 1].Contains("live") && !anchors[index - 1].Contains("youtube") && !anchors[index - 1].Contains("facebook") && !anchors[index - 1].Contains("twitter") && !anchors[index - 1].Contains("tumblr"))
                        {
                            all = all + anchors[index - 1];
                            // links is re-split from the growing string after each kept anchor, so
                            // quoted values end up at odd indices, which is why linkIndex starts
                            // at 1.
                            links = all.Split(quote);

                        }

                    }
                }
                index++;
            }


            
                e.Cancel = true;
                // bw2 is a separate worker, so it can be started while bw1 is still finishing.
                bw2.RunWorkerAsync();
            

        }
        /// <summary>
        /// Starts a search for the current text. It throws if bw1 is already running.
        /// </summary>
        private void start()
        {
            AutoCompleteTextView info = FindViewById<AutoCompleteTextView>(Resource.Id.EditText1);

            songName = info.Text;
            bw1.RunWorkerAsync();

        }
        /// <summary>
        /// Sets the submit button label from any thread.
        /// </summary>
        private void btlog(string text)
        {
            try
            {
                Button tv = FindViewById<Button>(Resource.Id.SumbitButton);
                RunOnUiThread(() => { tv.Text = text; });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Offset of the next results page. The first page uses no offset.
        /// </summary>
        public int nextFirst = 11;
        public string pageQuery = "";
        public string searchWords = "دانلود+آهنگ";
        WebClient webClient = new WebClient();
        public string format = ".mp3";
        public bool done2 = false;
        public int ra = 0;
        /// <summary>
        /// HTML of the page bw2 fetched, read by findMp3.
        /// </summary>
        public string source2;
        /// <summary>
        /// URL of the song to download, set by findMp3, FindInList or the random pick.
        /// </summary>
        public string dl;

        /// <summary>
        /// Fragments of the scraped results page split at double quotes. Index 0 is the text before
        /// the first quote.
        /// </summary>
        public string[] links = { "" };
        public int linkIndex = 1;
        /// <summary>
        /// Set once a download is chosen or the search is cancelled, which stops the scanning
        /// loops.
        /// </summary>
        public bool done = false;


        /// <summary>
        /// The file name is the last segment of the URL path, saved under the public Music folder.
        /// A new WebClient replaces the field on each call so that cancel reaches the current
        /// download. DownloadDataAsync keeps the whole file in memory until completion, and only
        /// then is it written.
        /// </summary>
        private void downloadSong()
        {
            try
            {
                System.Uri uri = new System.Uri(dl);
                fileName = System.IO.Path.GetFileName(uri.LocalPath);
                string fileName2 = fileName;
                string localPath = System.IO.Path.Combine(musicpath, fileName2);
                isdownloadbusy = true;
                webClient = new WebClient();
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ProgressChanged);
                webClient.DownloadDataCompleted += (object s, System.Net.DownloadDataCompletedEventArgs e) =>
                {
                    isdownloadbusy = false;
                    AutoCompleteTextView info = FindViewById<AutoCompleteTextView>(Resource.Id.EditText1);
                    btlog("یا بخت یا اقبال");
                    RunOnUiThread(() => { info.Enabled = true; });
                    RunOnUiThread(() => { info.Text = ""; });
                    if (!e.Cancelled)
                    {
                        try
                        {
                            pickRandom = true;
                            done2 = false;
                            ra = 0;
                            source2 = "";
                            dl = "";
                            nextFirst = 11;
                            pageQuery = "";
                            for (int i = 0; i < links.Length; i++)
                            {
                                links[i] = "";
                            }
                            done = false;
                            fileName = "";
                            songName = "";
                            ihc = true;
                            good = "";
                            don = false;
                            cancled = true;
                            linkIndex = 1;
                            bw1.CancelAsync();
                            bw2.CancelAsync();
                            condi = false;
                            don = false;
                            done = true;
                            done2 = true;
                            log("بارگیری به پایان رسید");
                            log2("");
                            // When the download failed without being cancelled, reading Result
                            // throws, and the catch below reports a save problem.
                            byte[] buffer = e.Result;
                            System.IO.File.WriteAllBytes(localPath, buffer);
                            // Records the file in the downloads list in the
                            // {n}name{n}{p}path{p}{f} format.
                            addDownload("{n}" + fileName2 + "{n}{p}" + localPath + "{p}{f}");
                        }
                        catch
                        {
                            log("در ذخیره سازی مشکلی به وجود آمد");
                        }
                    }
                    else
                    {
                        pickRandom = true;
                        done2 = false;
                        ra = 0;
                        source2 = "";
                        dl = "";
                        nextFirst = 11;
                        pageQuery = "";
                        for (int i = 0; i < links.Length; i++)
                        {
                            links[i] = "";
                        }
                        done = false;
                        fileName = "";
                        songName = "";
                        ihc = true;
                        good = "";
                        don = false;
                        cancled = true;
                        linkIndex = 1;
                        bw1.CancelAsync();
                        bw2.CancelAsync();
                        condi = false;
                        don = false;
                        done = true;
                        done2 = true;
                        log("بارگیری متوقف شد");
                        log2("");
                    }
                };
                webClient.DownloadDataAsync(uri);
            }
            catch
            {
                log("یه مشکلی در بارگیری هست");
            }
        }

        /// <summary>
        /// Reads the local list file again and uses the first entry whose text contains songName
        /// and whose link, between its first two {l}, is non-empty. Because this is a substring
        /// match over the whole entry, an earlier entry that contains the name wins.
        /// </summary>
        private void FindInList()
        {
            string[] linkMark = { "{l}" };
            string[] entryEnd = { "{f}" };
            string text = System.IO.File.ReadAllText(documents + "COMMAND1.txt");
            string[] entries = text.Split(entryEnd, StringSplitOptions.None);
            for (int i = 0; i < entries.Length - 1; i++)
            {
                if (entries[i].Contains(songName))
                {
                    string[] parts = entries[i].Split(linkMark, StringSplitOptions.None);
                    if (parts[1] != "")
                    {
                        log2(dl);
                        dl = parts[1];
                        downloadSong();
                        break;
                    }
                }

            }
        }

        public string fileName = "";
        public string songName = "";
        /// <summary>
        /// True while a WebClient download is in flight. findMp3 does nothing while it is set.
        /// </summary>
        public bool isdownloadbusy = false;
        public bool ihc = true;
        public string good = "";
        public bool don = false;
        public bool cancled = false;

        /// <summary>
        /// Shows the percentage on the second line and the total size in MB on the first. For
        /// example, 5,242,880 bytes gives 5242880 / 1024 / 1024 = "5.00".
        /// </summary>
        private void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            log2(e.ProgressPercentage.ToString() + "%");
            log(String.Format("{0} / {1} MB's", fileName, (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00")));

        }
        /// <summary>
        /// Full text of the list file as loaded by loadList. The random pick splits this text.
        /// </summary>
        public string listText = "";
        public bool condi = true;
        private BackgroundWorker bw1 = new BackgroundWorker();
        private BackgroundWorker bw2 = new BackgroundWorker();
        /// <summary>
        /// Scrapes the results page, walks the links and syncs the list, in that order of
        /// declaration.
        /// </summary>
        private BackgroundWorker bw3 = new BackgroundWorker();

        /// <summary>
        /// Personal app folder holding the local COMMAND1.txt copy of the list.
        /// </summary>
        public string documents = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        /// <summary>
        /// Public Music folder where finished downloads are written.
        /// </summary>
        public string musicpath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryMusic).ToString();
        /// <summary>
        /// Uses the FTP_HOST environment variable when set, and the fixed host otherwise.
        /// </summary>
        public string ftphost = System.Environment.GetEnvironmentVariable("FTP_HOST") ?? "ftp://ftp.filegenie.com/";
    }
}
