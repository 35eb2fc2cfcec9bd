/*
 * Builds one page of the member pager: a list of up to six members and an optional "next" image.
 * The members and the HasNext flag come from the Bundle written by
 * IntegrantesViewPagerAdapter.GetItem; OnAttach reads them, and it runs before OnCreateView builds
 * the list from them. Taps on a row or on the next image raise events that the pager adapter
 * relays to EquipoFragment. Row highlighting depends on EquipoFragment.IntegranteSeleccionado, so
 * the list is redrawn after a tap and whenever the page becomes the visible one.
 */
using System.Collections.Generic;
using Android.Support.V4.App;
using RalteNor.Contenido;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.OS;
using Android.App;
using Android.Content.Res;
using Android.Content.PM;
using Fragment = Android.Support.V4.App.Fragment;

namespace RalteNor.Android
{
    public class IntegrantesFragment : Fragment
    {
        /// <summary>
        /// Filled in OnAttach; it stays null when there is no "Integrantes" argument.
        /// </summary>
        public List<Integrante> mIntegrantes;
        /// <summary>
        /// Stays false when there is no argument, which hides the next image.
        /// </summary>
        public bool mHasNext;
        public delegate void IntegranteClickedHandler(Integrante integrante);
        public delegate void NextClickedHandler();
        public event IntegranteClickedHandler IntegranteClicked;
        public event NextClickedHandler NextClicked;

        public IntegrantesFragment()
        {

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.IntegrantesView, container,
                false);
            var listView = view.FindViewById<ListView>(Resource.Id.listView1);
            listView.Adapter = new IntegrantesAdapter(Activity, mIntegrantes);
            // The tapped position indexes this page's own slice of members; the handler updates
            // the selection before the list is redrawn, so the new highlight shows at once.
            listView.ItemClick += delegate(object sender, AdapterView.ItemClickEventArgs e)
            {
                if (IntegranteClicked != null)
                {
                    IntegranteClicked(mIntegrantes[e.Position]);
                    listView.InvalidateViews();
                }
            };
            var imgNext = view.FindViewById<ImageView>(Resource.Id.imageviewNext);
            // Only pages with more members after them get a working next image; on the last page
            // it is hidden.
            if (mHasNext)
            {
                imgNext.Click += delegate
                {
                    if (NextClicked != null)
                    {
                        NextClicked();
                    }
                };
            }
            else
            {
                imgNext.Visibility = ViewStates.Gone;
            }
            return view;
        }

        /// <summary>
        /// View is null before OnCreateView and after the view is destroyed, so both lookups are
        /// guarded.
        /// </summary>
        public void Refresh()
        {
            if (View != null)
            {
                var listView = View.FindViewById<ListView>(Resource.Id.listView1);
                if (listView != null)
                {
                    listView.InvalidateViews();
                }
            }
        }

        /// <summary>
        /// The pager sets this hint to true on the page it makes current, so the list is redrawn
        /// there to show a selection made on another page.
        /// </summary>
        public override bool UserVisibleHint
        {
            get
            {
                return base.UserVisibleHint;
            }
            set
            {
                base.UserVisibleHint = value;
                if (value)
                {
                    Refresh();
                }
            }
        }


        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            if (Arguments != null && Arguments.ContainsKey("Integrantes"))
            {
                mIntegrantes = ((IntegrantesViewPagerAdapter.ListHolder)(Arguments.GetSerializable("Integrantes"))).Integrantes;
                mHasNext = Arguments.GetBoolean("HasNext");
            }
        }


        /// <summary>
        /// ArrayAdapter inflates or reuses IntegrantesRow and fills txtTabName; GetView then styles
        /// the row by selection.
        /// </summary>
        public class IntegrantesAdapter : ArrayAdapter<Integrante>
        {
            List<Integrante> mIntegrantes;
            public IntegrantesAdapter(Activity activity, List<Integrante> integrantes) : base(activity, Resource.Layout.IntegrantesRow, Resource.Id.txtTabName, integrantes)
            {
                mIntegrantes = integrantes;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var view = base.GetView(position, convertView, parent);
                var textView = view.FindViewById<TextView>(Resource.Id.txtTabName);
                var img = view.FindViewById<ImageView>(Resource.Id.imageView1);
                // Compares with == against the member shared through
                // EquipoFragment.IntegranteSeleccionado.
                if (mIntegrantes[position] == EquipoFragment.IntegranteSeleccionado)
                {
                    textView.SetTextColor(Color.Black);
                    view.SetBackgroundColor(Color.White);
                    // Rotation and color filter are applied only on Honeycomb and above; older
                    // devices get only the colour change.
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
                    {
                        // The selected row's image is turned 90 degrees and tinted black.
                        img.Rotation = 90;
                        img.SetColorFilter(Color.Black, PorterDuff.Mode.SrcAtop);
                    }
                }
                else
                {
                    // Rows are recycled through convertView, so every attribute set for a selected
                    // row is reset here for a row that is not selected.
                    textView.SetTextColor(Color.White);
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
                    {
                        img.Rotation = 0;
                        img.ClearColorFilter();
                    }
                    view.SetBackgroundResource(Resource.Drawable.IntegranteRow);
                }
                return view;
            }
        }
    }
}
