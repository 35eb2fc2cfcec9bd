/*
 * Drawer toggle that has MainActivity rebuild its options menu whenever the drawer finishes
 * opening or closing, while slide and state changes pass straight to the base class. The
 * constructor casts the given Activity to MainActivity, so any other activity type throws
 * InvalidCastException.
 */
using Android.App;
using Android.Support.V4.App;
using Android.Views;
using Android.Support.V4.Widget;

namespace RalteNor.Android
{
    public class MyActionBarDrawerToggle : ActionBarDrawerToggle
    {
        private MainActivity activity;

        public MyActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, int drawerImageRes)
            : base(activity, drawerLayout, drawerImageRes, Resource.String.openDrawerContentDescRes, Resource.String.closeDrawerContentDescRes)
        {
            // Kept as MainActivity so the drawer callbacks can call SupportInvalidateOptionsMenu
            // on it.
            this.activity = (MainActivity)activity;
        }

        public override void OnDrawerClosed(View drawerView)
        {
            base.OnDrawerClosed(drawerView);
            // Invalidating makes the activity prepare its menu again for the new drawer state.
            activity.SupportInvalidateOptionsMenu();
        }

        public override void OnDrawerOpened(View drawerView)
        {
            base.OnDrawerOpened(drawerView);
            activity.SupportInvalidateOptionsMenu();
        }

        public override void OnDrawerSlide(View drawerView, float slideOffset)
        {
            base.OnDrawerSlide(drawerView, slideOffset);
        }

        public override void OnDrawerStateChanged(int newState)
        {
            base.OnDrawerStateChanged(newState);
        }
    }
}
