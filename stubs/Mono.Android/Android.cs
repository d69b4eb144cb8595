// Stand-in for Xamarin.Android's Mono.Android assembly: only the types and members that CALNELIA calls.
// It draws nothing and makes no sound; Host.cs plays the part of Android itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Activity : Context
    {
        public View ContentView { get; private set; }
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        internal void Create() => OnCreate(null);
        public void SetContentView(int layoutResID) => ContentView = Host.Inflate(this, layoutResID);
        public T FindViewById<T>(int id) where T : View => ContentView?.Find(id) as T;
        public void RunOnUiThread(Action action) => Host.RunOnUiThread(action);
        public void StartActivity(Type type) => Host.Post(() => Host.Start(type));
        public void Finish() => Host.Post(() => Host.Stack.Remove(this));
    }

    public static class Application
    {
        public static Context Context { get; } = new Context();
    }
}

namespace Android.Content
{
    public enum FileCreationMode { Private }

    public class Context
    {
        /// <summary>
        /// Each call builds a new instance that reads the file once, so a value committed through
        /// one instance is not seen by an instance made earlier. Android hands back one shared
        /// instance per name.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => new SharedPreferences(name);
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
    }

    // Kept in a file a name under the app's data folder (the Personal folder), so they survive a restart.
    class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        readonly string path;
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public SharedPreferences(string name)
        {
            path = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "shared_prefs", name + ".json");
            if (File.Exists(path))
                values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
        }

        public string GetString(string key, string defValue) => values.TryGetValue(key, out var value) ? value : defValue;
        /// <summary>
        /// The editor is the preferences object itself, so PutString is visible to GetString before
        /// Commit. On Android an editor's changes appear only on commit.
        /// </summary>
        public ISharedPreferencesEditor Edit() => this;

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            values[key] = value;
            return this;
        }

        public bool Commit()
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(values));
            return true;
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Portrait = 1 }
}

namespace Android.OS
{
    public class Bundle { }

    public static class Environment
    {
        public const string DirectoryMusic = "Music";

        // External storage is the folder EXTERNAL_STORAGE names, as on Android.
        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            // The folder is created here if missing. Android's GetExternalStoragePublicDirectory
            // only names it and leaves creating it to the app.
            string dir = System.IO.Path.Combine(System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE") ?? "/sdcard", type);
            Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }
    }
}

namespace Java.IO
{
    public class File
    {
        readonly string path;
        public File(string path) => this.path = path;
        public override string ToString() => path;
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android
{
    public class Resource
    {
        public class Drawable
        {
            public const int IcMediaPlay = 0x01080023;
        }
    }
}

namespace Android.Text
{
    /// <summary>
    /// Carries no text or counts here, unlike Xamarin's args, which hold Text, Start, BeforeCount
    /// and AfterCount.
    /// </summary>
    public class TextChangedEventArgs : EventArgs { }
}

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum GravityFlags { Left = 3 }

    public class View
    {
        public View(Context context) { }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        public event EventHandler Click;
        public void SetBackgroundColor(Color color) { }

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        internal View Find(int id) => Id == id ? this : (this as ViewGroup)?.Views.Select(v => v.Find(id)).FirstOrDefault(v => v != null);
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }
        public List<View> Views { get; } = new List<View>();
        public void AddView(View child, LayoutParams @params) => Views.Add(child);

        public class LayoutParams
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { }
        }
    }
}

namespace Android.Widget
{
    public enum Orientation { Horizontal, Vertical }

    public class TextView : View
    {
        string text = "";
        public TextView(Context context) : base(context) { }
        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;

        // Setting the text raises TextChanged, as on Android.
        public string Text
        {
            get => text;
            set
            {
                text = value ?? "";
                TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs());
            }
        }

        public void SetTextColor(Color color) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public interface IListAdapter
    {
        int Count { get; }
        object GetItem(int position);
    }

    public class ArrayAdapter<T> : IListAdapter
    {
        readonly IList<T> objects;
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) => this.objects = objects;
        public int Count => objects.Count;
        public object GetItem(int position) => objects[position];
    }

    public class AutoCompleteTextView : TextView
    {
        public AutoCompleteTextView(Context context) : base(context) { }
        public IListAdapter Adapter { get; set; }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public Bitmap Bitmap { get; private set; }
        /// <summary>
        /// Shows nothing and leaves Bitmap as it was. On Android the resource replaces any bitmap
        /// shown.
        /// </summary>
        public void SetImageResource(int resId) { }
        public void SetImageBitmap(Bitmap bm) => Bitmap = bm;
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public Orientation Orientation { get; set; }
        public void SetGravity(GravityFlags gravity) { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public void SetMargins(int left, int top, int right, int bottom) { }
        }
    }
}

namespace Android.Graphics
{
    public readonly struct Color
    {
        readonly uint argb;
        Color(uint argb) => this.argb = argb;
        public static readonly Color Yellow = new Color(0xFFFFFF00), Black = new Color(0xFF000000), Transparent = new Color(0);
    }

    // Plain: it keeps the bytes it is given.
    public class Bitmap
    {
        internal Bitmap(byte[] bytes) => Bytes = bytes;
        public byte[] Bytes { get; }
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// Keeps the raw bytes without decoding them, so any data gives a Bitmap. Android decodes
        /// the image and returns null for bytes it cannot decode.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => new Bitmap(data.Skip(offset).Take(length).ToArray());
    }
}

namespace Android.Media
{
    public enum Stream { Music = 3 }

    // A device: it keeps the file and whether it plays, and makes no sound.
    public class MediaPlayer
    {
        public static MediaPlayer Playing { get; private set; }
        public string DataSource { get; private set; }
        public bool IsPlaying => Playing == this;
        /// <summary>
        /// Never raised in this stub. Android raises it when playback reaches the end.
        /// </summary>
        public event EventHandler Completion;
        public void SetDataSource(string path) => DataSource = path;
        public void Prepare() { }
        /// <summary>
        /// Only one player counts as playing at a time: starting another clears this one's
        /// IsPlaying. Android players play independently.
        /// </summary>
        public void Start() => Playing = this;
        public void SetAudioStreamType(Stream streamtype) { }

        public void Stop()
        {
            if (IsPlaying) Playing = null;
        }

        public void Reset()
        {
            Stop();
            DataSource = null;
        }
    }
}

// Namespaces that the app names in a `using` and takes nothing from; a namespace crosses into the app only with a type.
namespace Android.Util { class Placeholder { } }
namespace Android.Net { class Placeholder { } }
namespace Android.Provider { class Placeholder { } }
namespace Android.Graphics.Drawables { class Placeholder { } }
namespace Android.Views.InputMethods { class Placeholder { } }
