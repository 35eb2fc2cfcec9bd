/*
 * Shows an Equipo: its name, and a pager of its members split into pages by
 * IntegrantesViewPagerAdapter, where tapping a member shows that member's content and name. The
 * team arrives through the "Equipo" argument read in OnAttach and is loaded in OnViewCreated once
 * the text views are found. The static IntegranteSeleccionado is shared with the row adapter in
 * IntegrantesFragment, which highlights the row whose member matches it.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using RalteNor.Contenido;
using Android.App;
using Android.Graphics;
using Android.Content.PM;
using Android.Content.Res;
using Fragment = Android.Support.V4.App.Fragment;

namespace RalteNor.Android
{
    public class EquipoFragment : Fragment
    {

        /// <summary>
        /// Static so the list rows on every pager page can read the current selection without
        /// holding this fragment; there is one value for all instances.
        /// </summary>
        public static Integrante IntegranteSeleccionado { get; set; }

        Equipo mEquipo;
        TextView mTxtCurriculum;
        TextView mTxtNombreIntegrante;
        public EquipoFragment()
        {

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.EquipoView, container, false);
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);

            if (Arguments != null && Arguments.ContainsKey("Equipo"))
            {
                mEquipo = ((MainActivity.Holder)(Arguments.GetSerializable("Equipo"))).Equipo;
            }
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            mTxtCurriculum = View.FindViewById<TextView>(Resource.Id.txtCurriculum);
            mTxtNombreIntegrante = View.FindViewById<TextView>(Resource.Id.txtNombreIntegrante);
            if (mEquipo != null)
            {
                CargarEquipo(mEquipo);
            }
        }

        void CargarIntegrante(Integrante integrante)
        {
            mTxtCurriculum.Text = integrante.GetContenido();
            mTxtNombreIntegrante.Text = integrante.Nombre;
        }

        public void CargarEquipo(Equipo equipo)
        {
            mEquipo = equipo;
            // CargarIntegrante just below writes the first member's name into this same view.
            mTxtNombreIntegrante.Text = equipo.NombreEquipo;
            // The first member is selected by default; an empty Integrantes list makes this index
            // throw ArgumentOutOfRangeException.
            IntegranteSeleccionado = equipo.Integrantes [0];
            CargarIntegrante(IntegranteSeleccionado);
            var viewpager = View.FindViewById<global::Android.Support.V4.View.ViewPager>(Resource.Id.viewPager1);


            // ChildFragmentManager is used because the pager pages are fragments nested inside
            // this one.
            var adapter = new IntegrantesViewPagerAdapter(equipo.Integrantes, ChildFragmentManager);

            // The handler both shows the member and records the selection, so redrawn rows can
            // highlight it.
            adapter.IntegranteClicked += (Integrante integrante) =>
            {
                CargarIntegrante(integrante);
                IntegranteSeleccionado = integrante;
            };
            adapter.NextClicked += () =>
            {
                // Moves the pager one page forward with a smooth scroll.
                viewpager.SetCurrentItem(viewpager.CurrentItem + 1, true);
            };

            viewpager.Adapter = adapter;
        }
    }
}
