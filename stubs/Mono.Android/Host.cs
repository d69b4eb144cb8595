// Stand-in for Android's part of a running app: one UI thread with its own SynchronizationContext, on which
// OnCreate, clicks, RunOnUiThread actions and BackgroundWorker completions run; the activity stack; and
// layout inflation from the app's Resources/layout files, with names and ids from the app's Resource class.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public static class Host
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static Thread ui;
        public static readonly List<Activity> Stack = new List<Activity>();
        public static Activity Top => Stack.LastOrDefault();

        class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => Invoke(() => { d(state); return 0; });
        }

        // Starts the activity marked MainLauncher in the app's assembly on a fresh stack; the app's data folder (the
        // Personal folder, under HOME) is made first, as Android makes it when the app is installed.
        public static void Launch(Assembly app)
        {
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.Create);
            if (ui == null)
            {
                ui = new Thread(() =>
                {
                    SynchronizationContext.SetSynchronizationContext(new UiContext());
                    foreach (var action in queue.GetConsumingEnumerable()) action();
                }) { IsBackground = true, Name = "main" };
                ui.Start();
            }
            var main = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Invoke(() => { Stack.Clear(); Start(main); return 0; });
        }

        public static void Post(Action action) => queue.Add(action);

        // Runs f on the UI thread and waits for its result.
        public static T Invoke<T>(Func<T> f)
        {
            if (Thread.CurrentThread == ui) return f();
            var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() => { try { result.SetResult(f()); } catch (Exception e) { result.SetException(e); } });
            return result.Task.GetAwaiter().GetResult();
        }

        internal static void RunOnUiThread(Action action)
        {
            if (Thread.CurrentThread == ui) action();
            else Post(action);
        }

        internal static void Start(Type type)
        {
            var activity = (Activity)Activator.CreateInstance(type);
            Stack.Add(activity);
            activity.Create();
        }

        // The constants of the app's Resource.Layout or Resource.Id.
        public static IEnumerable<FieldInfo> Resources(Type activity, string kind) =>
            activity.Assembly.GetTypes().First(t => t.Name == "Resource").GetNestedType(kind).GetFields().Where(f => f.IsLiteral);

        internal static View Inflate(Activity activity, int layout)
        {
            string name = Resources(activity.GetType(), "Layout").First(f => (int)f.GetRawConstantValue() == layout).Name;
            string dir = System.IO.Path.GetDirectoryName(activity.GetType().Assembly.Location);
            return Build(XDocument.Load(System.IO.Path.Combine(dir, "Resources", "layout", name + ".axml")).Root, activity);
        }

        static View Build(XElement element, Activity activity)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var view = (View)Activator.CreateInstance(typeof(View).Assembly.GetType("Android.Widget." + element.Name.LocalName), activity);
            string id = (string)element.Attribute(android + "id");
            if (id != null)
                view.Id = (int)Resources(activity.GetType(), "Id").First(f => f.Name == id.Substring(id.IndexOf('/') + 1)).GetRawConstantValue();
            if (view is TextView text)
                text.Text = (string)element.Attribute(android + "text");
            view.Enabled = (string)element.Attribute(android + "enabled") != "false";
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Build(child, activity), null);
            return view;
        }
    }
}
