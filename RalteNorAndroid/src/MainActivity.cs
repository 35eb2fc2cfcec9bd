/*
 * Hosts a navigation drawer listing chapters, their subchapters and teams, and swaps a chapter or
 * team fragment into the content frame to match what was tapped. OnCreate loads the content,
 * builds the drawer rows, sets up the drawer toggle and then shows an empty chapter fragment. Each
 * drawer row carries a Holder in its Tag, and the click handlers read it back to load the page or
 * team. mIsOnCapituloFragment records which fragment type is showing, so an existing fragment is
 * reused or replaced. mShareLink feeds the share menu action.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RalteNor.Contenido;
using Android.Content.Res;
using Android.Support.V7.App;
using Android.Support.V4.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Graphics;
using Java.IO;
using Android.Net;

namespace RalteNor.Android
{
	[Activity (Theme="@style/AppTheme.Light",
		MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class MainActivity : ActionBarActivity
	{
		/// <summary>
		/// Wraps a Pagina or an Equipo so it can be a Java view Tag or go into a fragment Bundle
		/// through PutSerializable; only the property set by the chosen constructor is filled, and
		/// the other stays null.
		/// </summary>
		public class Holder : Java.Lang.Object, ISerializable
		{
			public Holder(Pagina pagina) : base()
			{
				this.Pagina = pagina;
			}

			public Holder (Equipo equipo)
			{
				this.Equipo = equipo;
			}
			public Pagina Pagina { get; set; }
			public Equipo Equipo { get; set; }
		}

		DrawerLayout drawer;
		MyActionBarDrawerToggle drawerToggle;
		String mShareLink;
		/// <summary>
		/// True while content_frame holds a CapituloFragment and false while it holds an
		/// EquipoFragment; CargarPagina and CargarEquipo cast the current fragment based on this
		/// flag.
		/// </summary>
		bool mIsOnCapituloFragment;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView(Resource.Layout.Main);
			drawer = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);

			mShareLink = "http://play.google.com/store/apps/details?id=uy.raltenor.app";

			// Content must be loaded before loadDrawer and before the first fragment is shown,
			// which is given no arguments.
			loadCapitulos();
			loadDrawer();
			
			SetCapituloFragment(null);
		}

		private void SetCapituloFragment(Pagina pagina)
		{
			// Insert the fragment by replacing any existing fragment
			var transaction = SupportFragmentManager.BeginTransaction();
			var fragment = new CapituloFragment();
			// With a null page the fragment gets no Arguments bundle; the flag is set right after
			// the commit is queued.
			if (pagina != null)
			{
				Bundle bundle = new Bundle();
				bundle.PutSerializable("Pagina", new Holder(pagina));
				fragment.Arguments = bundle;
			}
			transaction.Replace(Resource.Id.content_frame, fragment);
			transaction.Commit();
			mIsOnCapituloFragment = true;
		}

		private void SetEquipoFragment(Equipo equipo)
		{
			// Insert the fragment by replacing any existing fragment
			var transaction = SupportFragmentManager.BeginTransaction();
			var fragment = new EquipoFragment();
			if (equipo != null)
			{
				Bundle bundle = new Bundle();
				bundle.PutSerializable("Equipo", new Holder(equipo));
				fragment.Arguments = bundle;
			}
			transaction.Replace(Resource.Id.content_frame, fragment);
			transaction.Commit();
			mIsOnCapituloFragment = false;
		}

		private void loadCapitulos()
		{
			// Init has to run before GetCapitulos and GetEquipos are called.
			Contenidos.Init(typeof(Contenidos).Assembly, new Reachability(this));
			var linear = FindViewById<LinearLayout> (Resource.Id.linear);
			foreach (Capitulo capitulo in Contenidos.GetCapitulos())
			{
				// Inflated with attachToRoot false and added to the layout by hand, so each row
				// gets the LinearLayout's layout params without being attached twice.
				View capituloView = LayoutInflater.Inflate(Resource.Layout.section, linear, false);
				capituloView.FindViewById<TextView>(Resource.Id.txtHadashi).Text = capitulo.NombreCapitulo;
				capituloView.FindViewById<TextView>(Resource.Id.txtTitle).Text = capitulo.Titulo;
				var sectionView = capituloView.FindViewById<View>(Resource.Id.containerTitle);
				sectionView.Tag = new Holder(capitulo);
				sectionView.Click += SectionClicked;

				var container = capituloView.FindViewById<ViewGroup>(Resource.Id.container);
				// The first entry, "Introducción", carries the chapter itself, so tapping it loads
				// the chapter page and the subchapters follow in order.
				View itemView = LayoutInflater.Inflate(Resource.Layout.drawer_item, linear, false);
				TextView item = itemView.FindViewById<TextView>(Resource.Id.txtTitle); 
				item.Text = "Introducción";
				item.Tag = new Holder(capitulo);
				item.Click += ItemClicked;
				container.AddView(itemView);
				foreach (Subcapitulo subcapitulo in capitulo.Subcapitulos)
				{
					itemView = LayoutInflater.Inflate(Resource.Layout.drawer_item, linear, false);
					item = itemView.FindViewById<TextView>(Resource.Id.txtTitle);
					item.Text = subcapitulo.Titulo;
					item.Tag = new Holder(subcapitulo);
					item.Click += ItemClicked;
					container.AddView(itemView);
				}
				linear.AddView(capituloView);
			}
			loadEquipos();
		}	

		private void loadEquipos()
		{
			var linear = FindViewById<LinearLayout> (Resource.Id.linear);
			// The teams section reuses the chapter section layout, but its title gets no Holder
			// because only the collapse toggle needs it.
			View capituloView = LayoutInflater.Inflate(Resource.Layout.section, linear, false);
			capituloView.FindViewById<TextView>(Resource.Id.txtTitle).Text = "Equipos";
			var sectionView = capituloView.FindViewById<View>(Resource.Id.containerTitle);
			sectionView.Click += SectionClicked;

			var container = capituloView.FindViewById<ViewGroup>(Resource.Id.container);
			foreach (Equipo equipo in Contenidos.GetEquipos())
			{
				View itemView = LayoutInflater.Inflate(Resource.Layout.drawer_item, linear, false);
				TextView item = itemView.FindViewById<TextView>(Resource.Id.txtTitle);
				item.Text = equipo.NombreEquipo;
				item.Tag = new Holder(equipo);
				item.Click += EquipoClicked;
				container.AddView(itemView);
			}
			linear.AddView(capituloView);
		}	
		public void SectionClicked(object sender, EventArgs e)
		{
			var view = ((View)sender);
			ViewGroup parent = (ViewGroup)view.Parent;
			// The header's parent is the section view, so this finds the item container of this
			// section only.
			View itemsView = parent.FindViewById<View>(Resource.Id.container);
			// Visible becomes Gone, and both Gone and Invisible become Visible.
			itemsView.Visibility = itemsView.Visibility != ViewStates.Visible ? ViewStates.Visible : ViewStates.Gone;
		}

		public void EquipoClicked(object sender, EventArgs e)
		{
			var view = ((View)sender);
			Holder holder = (Holder)view.Tag;
			CargarEquipo(holder.Equipo);
			// Teams have no share link, so the share action does nothing until a page is chosen
			// again.
			mShareLink = null;
			drawer.CloseDrawer(FindViewById<ScrollView>(Resource.Id.drawer));

		}

		public void ItemClicked(object sender, EventArgs e)
		{
			var view = ((View)sender);
			Holder holder = (Holder)view.Tag;
			CargarPagina(holder.Pagina);
			mShareLink = holder.Pagina.Link;
			drawer.CloseDrawer(FindViewById<ScrollView>(Resource.Id.drawer));
		}

		private void CargarPagina(Pagina pagina)
		{
			if (mIsOnCapituloFragment)
			{
				// Reuses the fragment already showing and loads the page into it; the cast holds
				// only while the flag is true.
				CapituloFragment fragment = (CapituloFragment) SupportFragmentManager.FindFragmentById(Resource.Id.content_frame);
				fragment.CargarPagina(pagina);
			}
			else
			{
				// A team fragment is showing, so it is replaced by a new chapter fragment that
				// receives the page through its arguments.
				SetCapituloFragment(pagina);
			}
		}

		private void CargarEquipo(Equipo equipo)
		{
			if (!mIsOnCapituloFragment)
			{
				EquipoFragment fragment = (EquipoFragment) SupportFragmentManager.FindFragmentById(Resource.Id.content_frame);
				fragment.CargarEquipo(equipo);
			}
			else
			{
				SetEquipoFragment(equipo);
			}
		}

		private void loadDrawer ()
		{
			drawerToggle = new MyActionBarDrawerToggle (this, drawer,
				Resource.Drawable.ic_drawer);
			SupportActionBar.SetLogo (Resource.Drawable.logo_h);
			SupportActionBar.SetTitle(Resource.String.app_nameS);
			drawer.SetDrawerListener (drawerToggle);
			// Start | Left places the shadow on the left edge of the drawer.
			drawer.SetDrawerShadow (Resource.Drawable.ic_drawer, (int)(GravityFlags.Start | GravityFlags.Left));
			SupportActionBar.SetHomeButtonEnabled (true);
		}

		protected override void OnPostCreate (Bundle savedInstanceState)
		{
			base.OnPostCreate (savedInstanceState);
			// Syncs the toggle's indicator with the drawer's open state after any restored state
			// is applied.
			drawerToggle.SyncState ();
		}

		public override void OnConfigurationChanged (Configuration newConfig)
		{
			base.OnConfigurationChanged (newConfig);
			// The activity declares that it handles orientation and screen size changes, so it is
			// not recreated and the toggle must be told here.
			drawerToggle.OnConfigurationChanged (newConfig);
		}

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			// The toggle handles the home button first, which opens and closes the drawer.
			if (drawerToggle.OnOptionsItemSelected (item)) {
				return true;
			}
			switch (item.ItemId)
			{
				// Id 3 is the share item added in OnCreateOptionsMenu; for example, after tapping
				// a page with Link set, the chooser offers that link as plain text.
				case 3:
					if (mShareLink != null)
					{
						var sharingIntent = new global::Android.Content.Intent (global::Android.Content.Intent.ActionSend);
						sharingIntent.SetType("text/plain");
						sharingIntent.PutExtra(global::Android.Content.Intent.ExtraText, mShareLink);
						sharingIntent.PutExtra(global::Android.Content.Intent.ExtraSubject, "Propuestas para gobernar");
						StartActivity(global::Android.Content.Intent.CreateChooser(sharingIntent, "Compartir"));
					}
					return base.OnOptionsItemSelected (item);
				default:
					return base.OnOptionsItemSelected (item);
			}
		}

		public override bool OnPrepareOptionsMenu (IMenu menu)
		{
			bool drawerOpen = drawer.IsDrawerOpen (FindViewById<ScrollView>(Resource.Id.drawer));
			for (int i = 0; i < menu.Size(); i++) {
				var item = menu.GetItem(i);
				// Every action is hidden while the drawer is open and shown again when it closes.
				item.SetVisible(!drawerOpen);
			}
			return base.OnPrepareOptionsMenu (menu);
		}

		public override bool OnCreateOptionsMenu (IMenu menu)
		{
            // The share item is added only when the chapter fragment is showing at the time the
            // menu is created.
            if (mIsOnCapituloFragment)
            {
                var item = menu.Add(0, 3, 0, "Compartir");

                item.SetIcon(global::Android.Resource.Drawable.IcMenuShare);
                MenuItemCompat.SetShowAsAction(item, (int)ShowAsAction.IfRoom);
            }
            return base.OnCreateOptionsMenu (menu);
		}

        /// <summary>
        /// Returns true only when an active network exists that is both connected and available; a
        /// missing service or network info gives false.
        /// </summary>
        private bool IsConnected()
        {
            ConnectivityManager conMan = (ConnectivityManager)GetSystemService(ConnectivityService);
            if (conMan == null)
            {
                return false;
            }
            NetworkInfo info = conMan.ActiveNetworkInfo;

            if (info == null)
            {
                return false;
            }

            if (!info.IsConnected)
                return false;

            if (!info.IsAvailable)
                return false;

            return true;
        }
	}
}
