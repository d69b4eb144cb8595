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
            bw1.DoWork += bw1dowork;
            bw1.WorkerSupportsCancellation = true;

            bw2.DoWork += bw2dowork;
            bw2.WorkerSupportsCancellation = true;

            bw3.DoWork += bw3dowork;
            bw3.RunWorkerCompleted += bw3ac;
            bw3.WorkerSupportsCancellation = true;

            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Main);
            bw3.RunWorkerAsync();

            AutoCompleteTextView info = FindViewById<AutoCompleteTextView>(Resource.Id.EditText1);
            Button button1 = FindViewById<Button>(Resource.Id.tranlation);
            Button button = FindViewById<Button>(Resource.Id.SumbitButton);
            ImageButton downloadbutton = FindViewById<ImageButton>(Resource.Id.downs);
            ImageButton about = FindViewById<ImageButton>(Resource.Id.about);
            ImageView image = FindViewById<ImageView>(Resource.Id.imageView1);

            image.Visibility = ViewStates.Gone;
 
            about.Click += (object sender, EventArgs e) => {
               this.StartActivity(typeof(IntroActivity));
            };

            downloadbutton.Click += (object sender, EventArgs e) => {
                this.StartActivity(typeof(DownloadsActivity));
            };

            info.TextChanged += (object sender, Android.Text.TextChangedEventArgs e) => {
                if (info.Text != "")
                {
                    be = false;
                    button.Enabled = true;
                    button.Text = "بگرد";
                }
                else
                {
                    button.Text = "یا بخت یا اقبال";
                }
            };
            button1.Click += (object sender, EventArgs e) => {
                string fa = "فا";
                string eng = "اگ";
                if (button1.Text == eng)
                {
                    button1.Text = fa;
                    dt = "دانلود+اهنگ";
                    log("فارسی شد");
                }
                else if (button1.Text == fa)
                {
                    button1.Text = eng;
                    dt = "download+mp3";
                    log("انگلیسی شد");
                }
            };
            button.Click += (object sender, EventArgs e) => {
                if (dss2.Contains(info.Text) && info.Text != "" && button.Text != "بی خیال")
                {
                    log("در حال بارگیری");
                    tbbb = info.Text;
                    btlog("بی خیال");
                    FINDER();
                }
                else
                {
                    if (button.Text == "بگرد" || button.Text == "یا بخت یا اقبال")
                    {
                        info.Enabled = false;
                        done2 = false;
                        ra = 0;
                        source2 = "";
                        dl = "";
                        y = 11;
                        oo = "";
                        bt = 1;
                        done = false;
                        tbbb = "";
                        fileName = "";
                        if (!be)
                        {
                            tbbb = info.Text;
                            don = true;
                            bw2.CancelAsync();
                            if (!bw1.IsBusy) bw1.RunWorkerAsync();
                        }
                        else
                        {

                            string[] seperator4 = { "{l}" };
                            int len = dss2.Count();
                            Random random = new Random();
                            int tim = random.Next(0, len - 1);
                            string a = koll.Split(seperator4, StringSplitOptions.None)[tim];
                            if (a.Contains("http"))
                            {
                                dl = a;
                                download2();
                            }
                            else
                            {
                                dl = koll.Split(seperator4, StringSplitOptions.None).ElementAtOrDefault(tim + 1);
                                download2();
                            }
                        }
                        button.Text = "بی خیال";
                    }
                    else if (button.Text == "بی خیال")
                    {
                        be = true;
                        done2 = false;
                        ra = 0;
                        source2 = "";
                        dl = "";
                        y = 11;
                        oo = "";
                        for (int i = 0; i < dss.Length; i++)
                        {
                            dss[i] = "";
                        }
                        done = false;
                        fileName = "";
                        tbbb = "";
                        ihc = true;
                        good = "";
                        don = false;
                        cancled = false;
                        info.Enabled = true;
                        bt = 1;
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
        private void oo1()
        {
            try
            {
                string[] likeE = { "{c}" };
                string[] likeC1 = { "{f}" };
                koll = System.IO.File.ReadAllText(documents + "COMMAND1.txt");
                string[] ok = koll.Split(likeC1, StringSplitOptions.None);
                for (int i = 0; i < ok.Length - 1; i++)
                {
                    string[] ab = ok[i].Split(likeE, StringSplitOptions.None);
                    dss2.Add(ab[1]);
                }

                AutoCompleteTextView box1 = FindViewById<AutoCompleteTextView>(Resource.Id.EditText1);
                ArrayAdapter<string> adapter = new ArrayAdapter<string>(this, Resource.Layout.list_item, dss2);
                box1.Adapter = adapter;

            }
            catch
            {
                log("در همسان سازی داده ها مشکل به وجود آمد");
            }
        }

        

        private bool be = true;
        private List<string> dss2 = new List<string>() { "" };

        public void tabligh()
        {
            try
            {
                ImageView image = FindViewById<ImageView>(Resource.Id.imageView1);
                string textColi = System.IO.File.ReadAllText(documents + "COMMAND1.txt");
                string[] likeC2 = { "{ta}" };
                string textLink = textColi.Split(likeC2, StringSplitOptions.None)[1];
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
        private void Command(string boob)
        {
            string okok = "{c}" + boob + "{c}{l}" + dl + "{l}{f}";
            System.IO.File.AppendAllText(documents + "COMMAND1.txt", okok);
            MPFree_Alpha.ftp download = new MPFree_Alpha.ftp(ftphost, "FTP_USER", "FTP_PASSWORD");
            download.delete("/Download/COMMAND.txt");
            download.upload("/Download/COMMAND.txt", documents + "COMMAND1.txt");
        }
        private void bw3ac(object sender, RunWorkerCompletedEventArgs e)
        {
            Button button = FindViewById<Button>(Resource.Id.SumbitButton);
            if (!e.Cancelled) log("همسان سازی موفقیت آمیز بود");
            RunOnUiThread(() =>
             {
                 button.Enabled = true;
             });
            oo1();
            tabligh();
        }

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
                    while (bt < dss.Length)
                    {
                        if (!done2)
                        {
                            try
                            {
                                if (dss[bt].Contains("http") && !dss[bt].Contains("video") && !dss[bt].Contains("/images/"))
                                {
                                    log("در حال برقراری ارتباط با سرور");
                                    System.Uri uri = new System.Uri(dss[bt]);
                                    WebRequest webRequest = WebRequest.Create(uri);
                                    webRequest.Method = "GET";
                                    try
                                    {
                                        using (var sr = new StreamReader(webRequest.GetResponse().GetResponseStream()))
                                        {
                                            source2 = sr.ReadToEnd();
                                            done2 = true;
                                            second();
                                            e.Cancel = true;
                                        }
                                    }
                                    catch
                                    {
                                        done2 = false;
                                        e.Cancel = true;
                                    }
                                }
                            }
                            catch { }
                            bt++;
                        }
                        else
                        {
                            bt = dss.Length;
                        }
                    }
                    if (bt == dss.Length && !done)
                    {
                        re();
                    }
                }
            }
        }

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
                    MPFree_Alpha.ftp download = new MPFree_Alpha.ftp(ftphost, "FTP_USER", "FTP_PASSWORD");
                    download.download("/Download/COMMAND.txt", documents + "COMMAND1.txt");


                }
                catch
                {
                    log("اینترنت به ما وصل نیست.");
                    e.Cancel = true;
                }
            }
        }

        private void re()
        {
            bw1.CancelAsync();
            oo = "&first=" + y.ToString();
            y += 10;
            bt = 1;
            done = false;
            done2 = false;
            ra = 0;
            source2 = "";
            dl = "";
            dss = new string[] { "" };
            bw1.RunWorkerAsync();
        }
        private void second()
        {
            if (!isdownloadbusy)
            {
                if (!done)
                {
                    log("داریم دنبال مورچه ها میگردیم");
                    try
                    {
                        string all = "";
                        string[] likeA1 = { "<a" };
                        char[] yek = { '\"' };
                        int chorto = 1;
                        int m = 1;
                        string[] ext;
                        ext = new string[] { "" };
                        string[] splitterR = source2.Split(likeA1, StringSplitOptions.None);
                        while (chorto < splitterR.Length && !done)
                        {
                            if (!done)
                            {
                                if (splitterR[chorto].Contains("href"))
                                {
                                    if (splitterR[chorto].Contains("download") || splitterR[chorto].Contains("Download") || splitterR[chorto].Contains("دانلود"))
                                    {
                                        good = splitterR[chorto];
                                    }
                                    all = all + splitterR[chorto];
                                    ext = all.Split(yek);

                                }
                                chorto++;
                            }
                        }
                        while (m < ext.Length && !done)
                        {
                            if (!done)
                            {
                                if (ext[m].Contains("http") && ext[m].Contains(format) && !ext[m].Contains(".jpg") && !ext[m].Contains("htm"))
                                {
                                    log("همسان سازی داده ها");
                                    WebClient webClient = new WebClient();
                                    webClient.OpenRead(ext[m]).Close();
                                    Int64 bytes_total = Convert.ToInt64(webClient.ResponseHeaders["Content-Length"]);
                                    if (bytes_total > 3000000)
                                    {
                                        log("در حال بارگیری");
                                        dl = ext[m];
                                        m = ext.Length;
                                        chorto = splitterR.Length;
                                        done = true;
                                        done2 = true;
                                        Command(tbbb);
                                        download2();
                                    }
                                }
                                m++;
                            }
                        }
                        if (m == ext.Length)
                        {
                            bt++;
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
        private void downs(string name)
        {
            string dhshsgagdy = "";
            try
            {
                ISharedPreferences getPreferences = Android.App.Application.Context.GetSharedPreferences("MK", FileCreationMode.Private);
                dhshsgagdy = getPreferences.GetString("downs3", null);

            }
            catch
            {
            }
            ISharedPreferences pref = Android.App.Application.Context.GetSharedPreferences("MK", FileCreationMode.Private);
            ISharedPreferencesEditor editor = pref.Edit();
            editor.PutString("downs3", dhshsgagdy + name);
            editor.Commit();


        }
        private void log(string logo)
        {
            try
            {
                TextView tv = FindViewById<TextView>(Resource.Id.logBox);
                RunOnUiThread(() => { tv.Text = logo; });
            }
            catch
            {

            }
        }
        private void log2(string logo2)
        {
            TextView tv = FindViewById<TextView>(Resource.Id.logBox2);
            RunOnUiThread(() => { tv.Text = logo2; });
        }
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
            dss = new string[] { "" };
            string baba = "http://www.bing.com/search?q=" + tbbb + "+" + dt + oo + "&FORM=PERE";
            WebRequest webRequest = WebRequest.Create(baba);
            webRequest.Method = "GET";
            string yekbaba = "";
            try
            {
                using (var sr = new StreamReader(webRequest.GetResponse().GetResponseStream()))
                {
                    yekbaba = sr.ReadToEnd();
                }
            }
            catch
            {
                log("مطمئنی که به اینترنت وصلی؟");
                btlog("بگرد");
                ihc = false;
                return;
            }
            string all = "";
            string[] likeA = { "<a" };
            char[] yek = { '\"' };
            int chorto = 1;

            string[] split1 = yekbaba.Split(likeA, StringSplitOptions.RemoveEmptyEntries);
            while (chorto < split1.Length)
            {
                if (!done)
                {
                    if (split1[chorto - 1].Contains("href"))
                    {
                        if (!split1[chorto - 1].Contains("bing") && !split1[chorto - 1].Contains("vevo") && !split1[chorto - 1].Contains("vimeo") && !split1[chorto - 1].Contains("microsoft") && !split1[chorto - 1].Contains("live") && !split1[chorto - 1].Contains("youtube") && !split1[chorto - 1].Contains("facebook") && !split1[chorto - 1].Contains("twitter") && !split1[chorto - 1].Contains("tumblr"))
                        {
                            all = all + split1[chorto - 1];
                            dss = all.Split(yek);

                        }

                    }
                }
                chorto++;
            }


            
                e.Cancel = true;
                bw2.RunWorkerAsync();
            

        }
        private void start()
        {
            AutoCompleteTextView info = FindViewById<AutoCompleteTextView>(Resource.Id.EditText1);

            tbbb = info.Text;
            bw1.RunWorkerAsync();

        }
        private void btlog(string btlogo)
        {
            try
            {
                Button tv = FindViewById<Button>(Resource.Id.SumbitButton);
                RunOnUiThread(() => { tv.Text = btlogo; });
            }
            catch
            {
            }
        }

        public int y = 11;
        public string oo = "";
        public string dt = "دانلود+آهنگ";
        WebClient webClient = new WebClient();
        public string format = ".mp3";
        public bool done2 = false;
        public int ra = 0;
        public string source2;
        public string dl;

        public string[] dss = { "" };
        public int bt = 1;
        public bool done = false;


        private void download2()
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
                            be = true;
                            done2 = false;
                            ra = 0;
                            source2 = "";
                            dl = "";
                            y = 11;
                            oo = "";
                            for (int i = 0; i < dss.Length; i++)
                            {
                                dss[i] = "";
                            }
                            done = false;
                            fileName = "";
                            tbbb = "";
                            ihc = true;
                            good = "";
                            don = false;
                            cancled = true;
                            bt = 1;
                            bw1.CancelAsync();
                            bw2.CancelAsync();
                            condi = false;
                            don = false;
                            done = true;
                            done2 = true;
                            log("بارگیری به پایان رسید");
                            log2("");
                            byte[] buffer = e.Result;
                            System.IO.File.WriteAllBytes(localPath, buffer);
                            downs("{n}" + fileName2 + "{n}{p}" + localPath + "{p}{f}");
                        }
                        catch
                        {
                            log("در ذخیره سازی مشکلی به وجود آمد");
                        }
                    }
                    else
                    {
                        be = true;
                        done2 = false;
                        ra = 0;
                        source2 = "";
                        dl = "";
                        y = 11;
                        oo = "";
                        for (int i = 0; i < dss.Length; i++)
                        {
                            dss[i] = "";
                        }
                        done = false;
                        fileName = "";
                        tbbb = "";
                        ihc = true;
                        good = "";
                        don = false;
                        cancled = true;
                        bt = 1;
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

        private void FINDER()
        {
            string[] like2 = { "{l}" };
            string[] like22 = { "{f}" };
            string coli = System.IO.File.ReadAllText(documents + "COMMAND1.txt");
            string[] ol = coli.Split(like22, StringSplitOptions.None);
            for (int i = 0; i < ol.Length - 1; i++)
            {
                if (ol[i].Contains(tbbb))
                {
                    string[] ab = ol[i].Split(like2, StringSplitOptions.None);
                    if (ab[1] != "")
                    {
                        log2(dl);
                        dl = ab[1];
                        download2();
                        break;
                    }
                }

            }
        }

        public string fileName = "";
        public string tbbb = "";
        public bool isdownloadbusy = false;
        public bool ihc = true;
        public string good = "";
        public bool don = false;
        public bool cancled = false;

        private void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            log2(e.ProgressPercentage.ToString() + "%");
            log(String.Format("{0} / {1} MB's", fileName, (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00")));

        }
        public string koll = "";
        public bool condi = true;
        private BackgroundWorker bw1 = new BackgroundWorker();
        private BackgroundWorker bw2 = new BackgroundWorker();
        private BackgroundWorker bw3 = new BackgroundWorker();

        public string documents = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        public string musicpath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryMusic).ToString();
        public string ftphost = System.Environment.GetEnvironmentVariable("FTP_HOST") ?? "ftp://ftp.filegenie.com/";
    }
}
