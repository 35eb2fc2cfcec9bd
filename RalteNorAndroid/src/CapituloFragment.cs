/*
 * Shows one Pagina: its title, its chapter name and its HTML in a WebView, with a splash view on
 * top that is removed once a page loads. The page comes either from the "Pagina" argument, which
 * is read in OnAttach and loaded in OnViewCreated, or from a later call to CargarPagina.
 * CargarPagina writes into views that are only found in OnViewCreated, so calling it earlier would
 * hit null fields.
 */
using RalteNor.Contenido;
using Android.OS;
using Android.Views;
using Android.Content.Res;
using Android.Widget;
using Android.App;
using Android.Webkit;
using Android.Graphics;
using Android.Support.V4.App;
using Fragment = Android.Support.V4.App.Fragment;

namespace RalteNor.Android
{
    public class CapituloFragment : Fragment
    {
        TextView mTxtTitle;
        TextView mTxtHeader;
        WebView mWebContent;
        View mSplash;
        Pagina mPagina;

        public CapituloFragment()
        {

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.ContenidoView, container, false);
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            if (Arguments != null && Arguments.ContainsKey("Pagina"))
            {
                // The argument is stored wrapped in MainActivity.Holder, so it is cast back to
                // that type and its Pagina is taken out.
                mPagina = ((MainActivity.Holder)(Arguments.GetSerializable("Pagina"))).Pagina;
            }
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            mTxtTitle = View.FindViewById<TextView>(Resource.Id.txtTitle);
            mTxtHeader = View.FindViewById<TextView>(Resource.Id.txtHeader);
            mWebContent = View.FindViewById<WebView>(Resource.Id.webView1);
            mSplash = View.FindViewById<View>(Resource.Id.splash);
			// The su_sirve view acts as a button that jumps the web content back to its top.
			var arriba = View.FindViewById<View> (Resource.Id.su_sirve);
			arriba.Click += delegate {
				mWebContent.ScrollTo(0,0);
			};

            // The WebView settings are applied before any HTML is loaded into it.
            loadWebView();

            // With no argument the splash stays visible until CargarPagina is called from outside.
            if (mPagina != null)
            {
                CargarPagina(mPagina);
            }
        }



        void loadWebView()
        {
            // Transparent lets the layout background show behind the HTML.
            mWebContent.SetBackgroundColor(Color.Transparent);
            // Honeycomb is the first level with SetLayerType; the guard keeps older devices from
            // calling it.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
            {
                mWebContent.SetLayerType(LayerType.Software, null);
            }
            mWebContent.Settings.SetPluginState(WebSettings.PluginState.On);
            mWebContent.Settings.JavaScriptEnabled = true;
        }


        public void CargarPagina(Pagina pagina)
        {
            mPagina = pagina;
            mTxtTitle.Text = pagina.Titulo;
            mTxtHeader.Text = pagina.NombreCapitulo;
            // No base URL or history URL is given, so the HTML from GetAndroidHTML is loaded as a
            // standalone utf-8 document.
            mWebContent.LoadDataWithBaseURL(null, pagina.GetAndroidHTML(), "text/html", "utf-8", null);
            // Resets the scroll so a newly loaded page starts at its top and not at the previous
            // page's offset.
            mWebContent.ScrollTo(0, 0);

            // The splash is torn down only on the first load, because mSplash is set to null
            // afterwards and later calls skip this block.
            if (mSplash != null)
            {
                mSplash.Visibility = ViewStates.Gone;
                // Detaching the splash from its parent, beyond hiding it, takes it out of the
                // layout entirely.
                if (mSplash.Parent != null)
                {
                    ((ViewGroup)mSplash.Parent).RemoveView(mSplash);
                }
                mSplash = null;
            }
        }
    }
}
