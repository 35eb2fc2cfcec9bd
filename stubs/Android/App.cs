// Stand-in for Mono.Android's activities and the support libraries' fragments (v4) and ActionBarActivity (v7):
// the lifecycle in the order Android runs it, the options menu, fragment transactions and the drawer toggle.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// Activities, fragments and the drawer toggle run at once on the calling thread. Launch runs
    /// create and then builds the menu. A FragmentManager attaches fragments to views found under
    /// its root. The toggle and the action bar write what they show into the activity's
    /// ActionBarState, which the phone prints.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Theme;
        public bool MainLauncher;
        public ConfigChanges ConfigurationChanges;
    }

    public class Activity : Context
    {
        internal View Content;
        internal Menu Menu;
        internal Configuration Configuration = new Configuration();
        /// <summary>What the app set on its action bar, as the phone prints it.</summary>
        internal readonly SortedDictionary<string, string> ActionBarState = new SortedDictionary<string, string>();
        internal readonly List<Intent> Started = new List<Intent>();

        public LayoutInflater LayoutInflater => new LayoutInflater(this);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        public virtual void OnConfigurationChanged(Configuration newConfig) => Configuration = newConfig;
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public void SetContentView(int layoutResID) => Content = LayoutInflater.Inflate(layoutResID, null, false);
        public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);
        public void StartActivity(Intent intent) => Started.Add(intent);

        internal void Launch()
        {
            // Every launch passes a null bundle, even the relaunch after a rotation, where Android
            // would hand back the state saved before. OnStart and OnResume are never called.
            OnCreate(null);
            OnPostCreate(null);
            BuildMenu();
        }

        internal void BuildMenu()
        {
            Menu = new Menu();
            if (OnCreateOptionsMenu(Menu))
            {
                OnPrepareOptionsMenu(Menu);
            }
        }
    }
}

namespace Android.Support.V4.App
{
    using Android.Views;
    using Activity = Android.App.Activity;

    public class FragmentActivity : Activity
    {
        FragmentManager mFragmentManager;
        public FragmentManager SupportFragmentManager => mFragmentManager ??= new FragmentManager(this, () => Content);
    }

    public class Fragment : Java.Lang.Object
    {
        FragmentManager mChildFragmentManager;
        internal int ContainerId;

        public Bundle Arguments { get; set; }
        public View View { get; internal set; }
        public FragmentActivity Activity { get; internal set; }
        public FragmentManager ChildFragmentManager => mChildFragmentManager ??= new FragmentManager(Activity, () => View);
        public virtual bool UserVisibleHint { get; set; } = true;

        public virtual void OnAttach(Activity activity)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }
    }

    public class FragmentManager
    {
        readonly FragmentActivity mActivity;
        readonly Func<View> mRoot;
        readonly List<Fragment> mAdded = new List<Fragment>();

        internal FragmentManager(FragmentActivity activity, Func<View> root)
        {
            mActivity = activity;
            mRoot = root;
        }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public Fragment FindFragmentById(int id) => mAdded.LastOrDefault(f => f.ContainerId == id);

        internal void Replace(int containerViewId, Fragment fragment)
        {
            mAdded.Where(f => f.ContainerId == containerViewId).ToList().ForEach(Remove);
            Add(mRoot().FindViewById<ViewGroup>(containerViewId), fragment);
        }

        internal void Add(ViewGroup container, Fragment fragment)
        {
            mAdded.Add(fragment);
            fragment.ContainerId = container.Id;
            fragment.Activity = mActivity;
            fragment.OnAttach(mActivity);
            fragment.OnCreate(null);
            fragment.View = fragment.OnCreateView(mActivity.LayoutInflater, container, null);
            container.AddView(fragment.View);
            fragment.OnViewCreated(fragment.View, null);
        }

        internal void Remove(Fragment fragment)
        {
            mAdded.Remove(fragment);
            fragment.View.Parent?.RemoveView(fragment.View);
        }
    }

    public class FragmentTransaction
    {
        readonly FragmentManager mManager;
        Action mOperations;
        internal FragmentTransaction(FragmentManager manager) => mManager = manager;

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            mOperations += () => mManager.Replace(containerViewId, fragment);
            return this;
        }

        /// <summary>Runs the transaction at once, as a commit does by the next frame on a phone.</summary>
        public int Commit()
        {
            mOperations?.Invoke();
            // Always 0 here, where Android returns a negative number unless the transaction was
            // added to the back stack.
            return 0;
        }
    }

    public abstract class FragmentStatePagerAdapter : Java.Lang.Object
    {
        readonly FragmentManager mManager;
        protected FragmentStatePagerAdapter(FragmentManager fm) => mManager = fm;

        public abstract int Count { get; }
        public abstract Fragment GetItem(int position);

        internal Fragment InstantiateItem(ViewGroup container, int position)
        {
            var fragment = GetItem(position);
            fragment.UserVisibleHint = false;
            mManager.Add(container, fragment);
            return fragment;
        }

        internal void DestroyItem(Fragment fragment) => mManager.Remove(fragment);
    }

    public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        readonly Activity mActivity;
        readonly DrawerLayout mDrawerLayout;
        readonly int mDrawerImageRes;
        Configuration mConfiguration;

        /// <summary>
        /// The two content description resources are ignored here; Android uses them for the
        /// accessibility text of the home button.
        /// </summary>
        public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, int drawerImageRes, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            mActivity = activity;
            mDrawerLayout = drawerLayout;
            mDrawerImageRes = drawerImageRes;
            mConfiguration = activity.Configuration;
        }

        public virtual void OnDrawerOpened(View drawerView) => SyncState();
        public virtual void OnDrawerClosed(View drawerView) => SyncState();

        /// <summary>
        /// Empty here, so the indicator does not follow the slide as it does on Android; only open
        /// and closed are shown.
        /// </summary>
        public virtual void OnDrawerSlide(View drawerView, float slideOffset)
        {
        }

        public virtual void OnDrawerStateChanged(int newState)
        {
        }

        /// <summary>Shows the drawer indicator, loaded for the last configuration, in the drawer's state.</summary>
        public void SyncState() => mActivity.ActionBarState["indicator"] = mActivity.DrawableName(mDrawerImageRes)
            + "(" + mConfiguration.Orientation + (mDrawerLayout.IsDrawerOpen(mDrawerLayout.Drawer) ? ",open)" : ",closed)");

        public void OnConfigurationChanged(Configuration newConfig)
        {
            mConfiguration = newConfig;
            SyncState();
        }

        public bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId != Resource.Id.Home)
            {
                return false;
            }
            if (mDrawerLayout.IsDrawerOpen(mDrawerLayout.Drawer))
            {
                mDrawerLayout.CloseDrawer(mDrawerLayout.Drawer);
            }
            else
            {
                mDrawerLayout.OpenDrawer(mDrawerLayout.Drawer);
            }
            return true;
        }
    }
}

namespace Android.Support.V7.App
{
    public class ActionBarActivity : V4.App.FragmentActivity
    {
        public ActionBar SupportActionBar => new ActionBar(this);
        public void SupportInvalidateOptionsMenu() => BuildMenu();
    }

    public class ActionBar
    {
        readonly Android.App.Activity mActivity;
        internal ActionBar(Android.App.Activity activity) => mActivity = activity;

        public void SetLogo(int resId) => mActivity.ActionBarState["logo"] = mActivity.DrawableName(resId);
        public void SetTitle(int resId) => mActivity.ActionBarState["title"] = mActivity.GetString(resId);
        public void SetHomeButtonEnabled(bool enabled) => mActivity.ActionBarState["homeButton"] = enabled.ToString();
    }
}
