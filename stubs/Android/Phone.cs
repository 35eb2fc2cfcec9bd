// Stand-in for the phone: it launches the app's MainLauncher activity, plays the user's actions on it
// and prints what its screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace Android
{
    /// <summary>
    /// Reflection finds the first type marked MainLauncher. Each Do call matches its argument
    /// against the views now shown, searching from the last printed, and acts through the same
    /// callbacks Android would use. It then returns Screen's printout or a not-found message.
    /// Rotation either calls OnConfigurationChanged or builds a fresh activity, according to the
    /// launcher's ConfigurationChanges flags.
    /// </summary>
    public class Phone
    {
        readonly Type mLauncher;
        readonly bool mOffline;
        Activity mActivity;
        int mPrintedIntents;

        public Phone(Assembly app, bool offline = false)
        {
            mLauncher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            mOffline = offline;
            Launch(new Configuration());
        }

        void Launch(Configuration configuration)
        {
            mActivity = (Activity)Activator.CreateInstance(mLauncher);
            mActivity.Online = !mOffline;
            mActivity.Configuration = configuration;
            mActivity.Launch();
        }

        /// <summary>
        /// Plays one action (home, menu:TITLE, tap:TEXT, tap:#ID, swipe:#ID:PAGE, scroll:#ID, rotate) and
        /// gives the screen after it, or what was not found.
        /// </summary>
        public string Do(string action)
        {
            var parts = action.Split(':', 3);
            var arg = parts.ElementAtOrDefault(1);
            var view = arg == null ? null : Shown(mActivity.Content, 0).Select(s => s.View).Reverse()
                .FirstOrDefault(v => arg.StartsWith("#") ? v.Id != 0 && "#" + mActivity.ResourceName("Id", v.Id) == arg : (v as TextView)?.Text == arg);
            switch (parts[0])
            {
                case "home" when mActivity.ActionBarState.GetValueOrDefault("homeButton") == "True":
                    mActivity.OnOptionsItemSelected(new MenuItem { ItemId = Resource.Id.Home });
                    break;
                case "menu":
                    var item = mActivity.Menu.FirstOrDefault(i => i.Visible && i.Title == arg);
                    if (item == null)
                    {
                        return "no menu item " + arg + "\n";
                    }
                    mActivity.OnOptionsItemSelected(item);
                    break;
                case "tap" when view != null:
                    while (view != null && !view.PerformClick())
                    {
                        view = view.Parent;
                    }
                    if (view == null)
                    {
                        return "nothing to tap at " + arg + "\n";
                    }
                    break;
                case "swipe" when view is Support.V4.View.ViewPager pager:
                    pager.SetCurrentItem(int.Parse(parts[2]), true);
                    break;
                case "scroll" when view != null:
                    view.ScrollTo(0, view.ScrollY + 500);
                    break;
                case "rotate":
                    var rotated = new Configuration { Orientation = mActivity.Configuration.Orientation == "portrait" ? "landscape" : "portrait" };
                    // An activity that does not handle the change itself is started again.
                    if (mLauncher.GetCustomAttribute<ActivityAttribute>().ConfigurationChanges.HasFlag(ConfigChanges.Orientation | ConfigChanges.ScreenSize))
                    {
                        mActivity.OnConfigurationChanged(rotated);
                    }
                    else
                    {
                        Launch(rotated);
                    }
                    break;
                default:
                    return "nothing for " + action + " on this screen\n";
            }
            return Screen();
        }

        /// <summary>The action bar, then each shown view indented by depth, then the intents started since the last screen.</summary>
        public string Screen()
        {
            var screen = new StringBuilder("ActionBar" + Describe(mActivity.ActionBarState) + " menu: "
                + string.Join(", ", mActivity.Menu.Where(i => i.Visible).Select(i => i.Title)) + "\n");
            foreach (var (view, depth) in Shown(mActivity.Content, 0))
            {
                screen.Append(new string(' ', 2 * depth) + view.GetType().Name + (view.Id != 0 ? " #" + mActivity.ResourceName("Id", view.Id) : "")
                    + (view is TextView text ? " \"" + text.Text.Replace("\n", "\\n") + "\"" : "") + Describe(view.State) + "\n");
            }
            foreach (var intent in mActivity.Started.Skip(mPrintedIntents))
            {
                screen.Append("started " + intent + "\n");
            }
            mPrintedIntents = mActivity.Started.Count;
            return screen.ToString();
        }

        static string Describe(IDictionary<string, string> state) => string.Concat(state.Select(p => " " + p.Key + "=" + p.Value.Replace("\n", "\\n")));

        static IEnumerable<(View View, int Depth)> Shown(View view, int depth) => view.Visibility != ViewStates.Visible
            ? Enumerable.Empty<(View, int)>()
            : view.ShownChildren.SelectMany(c => Shown(c, depth + 1)).Prepend((view, depth));
    }
}
