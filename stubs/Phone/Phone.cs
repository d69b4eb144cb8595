// Stand-in for the phone: it launches the activity marked MainLauncher in the app's assembly, prints the screen
// on top (its views numbered, with type, id, text, and whether disabled or hidden) and reads lines:
// `tap N`, `type N text`, an empty line prints the screen again, `quit`.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Media;
using Android.Views;
using Android.Widget;

static class Phone
{
    static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Host.Launch(Assembly.Load("CALNELIA"));
        for (string line = ""; line != null && line != "quit"; line = Console.ReadLine())
        {
            string[] words = line.Split(' ', 3);
            Host.Invoke(() =>
            {
                var views = Host.Top == null ? new List<(View, bool)>() : Views(Host.Top.ContentView, true).ToList();
                if (words.Length > 1 && int.TryParse(words[1], out int n) && n >= 1 && n <= views.Count)
                {
                    var (view, shown) = views[n - 1];
                    if (shown && view.Enabled && words[0] == "tap")
                        view.PerformClick();
                    else if (shown && view.Enabled && words[0] == "type" && view is TextView text)
                        text.Text = words.Length > 2 ? words[2] : "";
                }
                return 0;
            });
            // A second step, so that what the tap posted (a new screen) is done first.
            Console.Write(Host.Invoke(Screen));
        }
    }

    // The views of the tree in order, each with whether it and all that hold it are shown.
    static IEnumerable<(View, bool)> Views(View view, bool shown)
    {
        shown &= view.Visibility == ViewStates.Visible;
        yield return (view, shown);
        if (view is ViewGroup group)
            foreach (var child in group.Views.ToList())
                foreach (var each in Views(child, shown))
                    yield return each;
    }

    static string Screen()
    {
        var top = Host.Top;
        if (top == null) return "(the app has closed)\n";
        var ids = Host.Resources(top.GetType(), "Id").ToDictionary(f => (int)f.GetRawConstantValue(), f => f.Name);
        var screen = new StringBuilder($"--- {top.GetType().Name} ---\n");
        int i = 0;
        foreach (var (view, shown) in Views(top.ContentView, true))
        {
            screen.Append($"{++i,3} {view.GetType().Name} {ids.GetValueOrDefault(view.Id)}");
            if (view is TextView text) screen.Append($" \"{text.Text}\"");
            if (view is AutoCompleteTextView box && box.Adapter != null)
                screen.Append(" suggests: " + string.Join(" | ", Enumerable.Range(0, box.Adapter.Count).Select(box.Adapter.GetItem)));
            if (view is ImageView image && image.Bitmap != null) screen.Append($" [bitmap of {image.Bitmap.Bytes.Length} bytes]");
            if (!view.Enabled) screen.Append(" disabled");
            if (!shown) screen.Append(" hidden");
            screen.AppendLine();
        }
        if (MediaPlayer.Playing != null) screen.AppendLine("playing: " + MediaPlayer.Playing.DataSource);
        return screen.ToString();
    }
}
