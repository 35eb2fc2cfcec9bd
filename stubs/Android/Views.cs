// Stand-in for Mono.Android's views and widgets, the WebView and the support libraries' DrawerLayout and
// ViewPager: layouts inflated from the app's own .axml files, and everything the code sets kept for the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.App;

namespace Android.Views
{
    /// <summary>
    /// Inflating reads a layout's XML from the app assembly and builds views by class name, keeping
    /// only the id and a gone visibility. Setters record into each view's State dictionary instead
    /// of drawing. ShownChildren decides which children the phone prints, so DrawerLayout and
    /// ViewPager hide the closed drawer and the other pages there.
    /// </summary>
    public enum ViewStates
    {
        Visible = 0,
        Gone = 8,
    }

    [Flags]
    public enum GravityFlags
    {
        Left = 0x03,
        Start = 0x800003,
    }

    public enum LayerType
    {
        Software = 1,
    }

    public enum ShowAsAction
    {
        IfRoom = 1,
    }

    public class View
    {
        public Context Context { get; internal set; }
        public int Id { get; internal set; }
        public ViewGroup Parent { get; internal set; }
        public Java.Lang.Object Tag { get; set; }
        public ViewStates Visibility { get; set; }
        public event EventHandler Click;
        internal int ScrollY;
        /// <summary>What the code set on this view, as the phone prints it.</summary>
        internal readonly SortedDictionary<string, string> State = new SortedDictionary<string, string>();

        public float Rotation { set => State["rotation"] = value.ToString(); }
        public void SetBackgroundColor(Color color) => State["background"] = color.ToString();
        public void SetBackgroundResource(int resid) => State["background"] = Context.DrawableName(resid);
        public void SetLayerType(LayerType layerType, object paint) => State["layerType"] = layerType.ToString();

        public void ScrollTo(int x, int y)
        {
            ScrollY = y;
            State["scroll"] = x + "," + y;
        }

        public T FindViewById<T>(int id) where T : View => (T)Find(id);
        internal virtual View Find(int id) => Id == id ? this : null;
        internal virtual IEnumerable<View> ShownChildren => Enumerable.Empty<View>();

        /// <summary>A tap: runs the click handlers, or picks this row of its list.</summary>
        internal bool PerformClick()
        {
            if (Click == null)
            {
                // Android's performClick does not fall back to the list; here a view without click
                // handlers is taken as a row of its AdapterView.
                return Parent is Widget.AdapterView list && list.PerformItemClick(this);
            }
            Click(this, EventArgs.Empty);
            return true;
        }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public void AddView(View child)
        {
            Children.Add(child);
            child.Parent = this;
        }

        public void RemoveView(View child)
        {
            Children.Remove(child);
            child.Parent = null;
        }

        internal override View Find(int id) => base.Find(id) ?? Children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);
        internal override IEnumerable<View> ShownChildren => Children;
    }

    public class LayoutInflater
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        readonly Context mContext;
        internal LayoutInflater(Context context) => mContext = context;

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Build(mContext.ResourceFile("layout/" + mContext.ResourceName("Layout", resource) + ".axml").Root);
            // The inflated view is returned even when it is attached, where Android returns root
            // in that case; otherwise root is ignored.
            if (attachToRoot)
            {
                root.AddView(view);
            }
            return view;
        }

        /// <summary>An element names its view class, the support library's by its full Java name.</summary>
        View Build(XElement element)
        {
            var name = element.Name.LocalName.Split('.').Last();
            var view = (View)Activator.CreateInstance(typeof(View).Assembly.GetTypes().First(t => t.Name == name && typeof(View).IsAssignableFrom(t)));
            view.Context = mContext;
            var id = (string)element.Attribute(AndroidNs + "id");
            if (id != null)
            {
                view.Id = mContext.ResourceId("Id", id.Substring(id.IndexOf('/') + 1));
            }
            // Only gone is read; invisible and every other attribute are ignored.
            if ((string)element.Attribute(AndroidNs + "visibility") == "gone")
            {
                view.Visibility = ViewStates.Gone;
            }
            foreach (var child in element.Elements())
            {
                ((ViewGroup)view).AddView(Build(child));
            }
            return view;
        }
    }

    public interface IMenu
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        IMenuItem SetVisible(bool visible);
        IMenuItem SetIcon(int iconRes);
    }

    internal class Menu : List<MenuItem>, IMenu
    {
        public int Size() => Count;
        public IMenuItem GetItem(int index) => this[index];

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem { ItemId = itemId, Title = title };
            Add(item);
            return item;
        }
    }

    internal class MenuItem : IMenuItem
    {
        public int ItemId { get; set; }
        internal string Title;
        internal bool Visible = true;
        internal int Icon;
        internal int ShowAsAction;

        public IMenuItem SetVisible(bool visible)
        {
            Visible = visible;
            return this;
        }

        public IMenuItem SetIcon(int iconRes)
        {
            Icon = iconRes;
            return this;
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class LinearLayout : ViewGroup
    {
    }

    public class FrameLayout : ViewGroup
    {
    }

    public class ScrollView : ViewGroup
    {
    }

    public class TextView : View
    {
        public string Text { get; set; } = "";
        public void SetTextColor(Color color) => State["textColor"] = color.ToString();
    }

    public class ImageView : View
    {
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => State["colorFilter"] = color + " " + mode;
        public void ClearColorFilter() => State.Remove("colorFilter");
    }

    public class AdapterView : ViewGroup
    {
        public class ItemClickEventArgs : EventArgs
        {
            public int Position { get; internal set; }
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        internal bool PerformItemClick(View row)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs { Position = Children.IndexOf(row) });
            return ItemClick != null;
        }
    }

    /// <summary>Makes a row for each item; all rows are laid out, as on a list that fits the screen.</summary>
    public class ListView : AdapterView
    {
        BaseAdapter mAdapter;

        public BaseAdapter Adapter
        {
            set
            {
                mAdapter = value;
                Children.Clear();
                InvalidateViews();
            }
        }

        /// <summary>Redraws every row, handing the adapter the row to reuse.</summary>
        public void InvalidateViews()
        {
            for (int position = 0; position < mAdapter.Count; position++)
            {
                var row = mAdapter.GetView(position, position < Children.Count ? Children[position] : null, this);
                if (position == Children.Count)
                {
                    AddView(row);
                }
            }
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public class ArrayAdapter<T> : BaseAdapter
    {
        readonly Context mContext;
        readonly int mResource;
        readonly int mTextViewResourceId;
        readonly IList<T> mObjects;

        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects)
        {
            mContext = context;
            mResource = resource;
            mTextViewResourceId = textViewResourceId;
            mObjects = objects;
        }

        public override int Count => mObjects.Count;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? new LayoutInflater(mContext).Inflate(mResource, parent, false);
            view.FindViewById<TextView>(mTextViewResourceId).Text = mObjects[position].ToString();
            return view;
        }
    }
}

namespace Android.Webkit
{
    public class WebView : Views.View
    {
        public WebSettings Settings { get; } = new WebSettings();

        /// <summary>Keeps the page; the phone prints its HTML.</summary>
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) => State["html"] = data;
    }

    public class WebSettings
    {
        public enum PluginState
        {
            On,
        }

        internal PluginState Plugins;
        public bool JavaScriptEnabled { get; set; }
        public void SetPluginState(PluginState state) => Plugins = state;
    }
}

namespace Android.Support.V4.Widget
{
    using Android.Views;

    /// <summary>The first child is the content; the drawer follows it and is shown only while open.</summary>
    public class DrawerLayout : ViewGroup
    {
        public interface IDrawerListener
        {
            void OnDrawerOpened(View drawerView);
            void OnDrawerClosed(View drawerView);
        }

        IDrawerListener mListener;
        bool mOpen;
        internal View Drawer => Children[1];

        public void SetDrawerListener(IDrawerListener listener) => mListener = listener;
        /// <summary>
        /// The gravity is ignored here.
        /// </summary>
        public void SetDrawerShadow(int resId, int gravity) => State["drawerShadow"] = Context.DrawableName(resId);
        /// <summary>
        /// The argument is ignored here: one flag stands for the single drawer, Children[1], where
        /// Android checks the drawer passed in.
        /// </summary>
        public bool IsDrawerOpen(View drawer) => mOpen;

        public void OpenDrawer(View drawer)
        {
            if (!mOpen)
            {
                mOpen = true;
                mListener?.OnDrawerOpened(drawer);
            }
        }

        public void CloseDrawer(View drawer)
        {
            if (mOpen)
            {
                mOpen = false;
                mListener?.OnDrawerClosed(drawer);
            }
        }

        internal override IEnumerable<View> ShownChildren => mOpen ? Children : Children.Take(1);
    }
}

namespace Android.Support.V4.View
{
    using Android.Views;

    /// <summary>Keeps a page for each item of its adapter and shows the current one.</summary>
    public class ViewPager : ViewGroup
    {
        FragmentStatePagerAdapter mAdapter;
        readonly List<Fragment> mPages = new List<Fragment>();

        public int CurrentItem { get; private set; }

        /// <summary>A new adapter drops the old pages and starts at the first.</summary>
        public FragmentStatePagerAdapter Adapter
        {
            set
            {
                mPages.ForEach(page => mAdapter.DestroyItem(page));
                mPages.Clear();
                mAdapter = value;
                // Every page is made at once here, where Android's ViewPager keeps only the
                // current page and its neighbours within the offscreen limit.
                for (int position = 0; position < mAdapter.Count; position++)
                {
                    mPages.Add(mAdapter.InstantiateItem(this, position));
                }
                CurrentItem = 0;
                SetCurrentItem(0, false);
            }
        }

        /// <summary>
        /// smoothScroll is ignored; the page changes at once.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            mPages[CurrentItem].UserVisibleHint = false;
            CurrentItem = Math.Clamp(item, 0, mPages.Count - 1);
            mPages[CurrentItem].UserVisibleHint = true;
            State["page"] = CurrentItem + 1 + "/" + mPages.Count;
        }

        internal override IEnumerable<View> ShownChildren => new[] { mPages[CurrentItem].View };
    }

    public static class MenuItemCompat
    {
        public static void SetShowAsAction(IMenuItem item, int actionEnum) => ((MenuItem)item).ShowAsAction = actionEnum;
    }
}
