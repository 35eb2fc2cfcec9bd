/*
 * Android implementation of IReachability that answers whether the device has a connected active
 * network, asking ConnectivityManager afresh on every call.
 */
using Android.Net;
using RalteNor.Contenido;
using Android.Content;

namespace RalteNor.Android
{
    public class Reachability : IReachability
    {
        Context mContext;
        public Reachability (Context context){
            mContext = context;
        }
        public bool IsConnected ()
        {
            ConnectivityManager cm = (ConnectivityManager)mContext.GetSystemService(Context.ConnectivityService);
            NetworkInfo activeNetworkInfo = cm.ActiveNetworkInfo;
            // A null ActiveNetworkInfo means there is no active network, which counts as not
            // connected.
            return activeNetworkInfo != null && activeNetworkInfo.IsConnected;
        }
    }
}
