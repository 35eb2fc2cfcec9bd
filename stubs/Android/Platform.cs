// Stand-in for Mono.Android's platform types: framework resources, the app's Resource class, Bundle,
// Context, Intent, Configuration, ConnectivityManager and Color.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Net;

namespace Android
{
    /// <summary>The framework's own resource ids (android.R).</summary>
    public class Resource
    {
        /// <summary>
        /// Resource ids resolve by reflection on the app's generated Resource class, which its
        /// ResourceDesigner attribute names. Resource files are read from the assembly's embedded
        /// streams. The connectivity service reports online or offline from the Context's Online
        /// flag, which the phone sets.
        /// </summary>
        public class Drawable
        {
            public const int IcMenuShare = 0x01080045;
        }

        public class Id
        {
            public const int Home = 0x0102002c;
        }
    }
}

namespace Android.Runtime
{
    /// <summary>Names the app's generated Resource class, through which its resource ids are resolved.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) => FullName = fullName;
        public string FullName { get; }
    }
}

namespace Android.OS
{
    public class Bundle
    {
        readonly Dictionary<string, object> mValues = new Dictionary<string, object>();
        public bool ContainsKey(string key) => mValues.ContainsKey(key);
        public void PutSerializable(string key, Java.IO.ISerializable value) => mValues[key] = value;
        public Java.IO.ISerializable GetSerializable(string key) => mValues.GetValueOrDefault(key) as Java.IO.ISerializable;
        public void PutBoolean(string key, bool value) => mValues[key] = value;
        public bool GetBoolean(string key) => mValues.GetValueOrDefault(key) is true;
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The phone plays API level 19.</summary>
            public static readonly BuildVersionCodes SdkInt = BuildVersionCodes.Kitkat;
        }
    }

    public enum BuildVersionCodes
    {
        Honeycomb = 11,
        Kitkat = 19,
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string ConnectivityService = "connectivity";
        internal bool Online = true;

        /// <summary>
        /// Any other service name gives null here, where Android returns the matching system
        /// service.
        /// </summary>
        public object GetSystemService(string name) => name == ConnectivityService ? new ConnectivityManager(Online) : null;

        public string GetString(int resId) => ResourceFile("values/Strings.xml").Root.Elements()
            .First(e => (string)e.Attribute("name") == ResourceName("String", resId)).Value;

        Type AppResource(string type)
        {
            var app = GetType().Assembly;
            return app.GetType(app.GetCustomAttribute<Runtime.ResourceDesignerAttribute>().FullName + "+" + type);
        }

        internal string ResourceName(string type, int id) => AppResource(type).GetFields().First(f => (int)f.GetValue(null) == id).Name;
        internal string DrawableName(int id) => "@drawable/" + ResourceName("Drawable", id);
        internal int ResourceId(string type, string name) => (int)AppResource(type).GetField(name).GetValue(null);
        /// <summary>The app's resource files travel embedded in its assembly, as they do in the APK.</summary>
        internal XDocument ResourceFile(string path) => XDocument.Load(GetType().Assembly.GetManifestResourceStream(path));
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        readonly List<string> mParts = new List<string>();

        public Intent(string action) => mParts.Add(action);
        public void SetType(string type) => mParts.Add(type);
        public void PutExtra(string name, string value) => mParts.Add(name + "=" + value);

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent("android.intent.action.CHOOSER");
            // Android carries the target Intent itself as this extra; here only its printed form
            // is kept.
            chooser.PutExtra("android.intent.extra.INTENT", target.ToString());
            chooser.PutExtra("android.intent.extra.TITLE", title);
            return chooser;
        }

        public override string ToString() => "{" + string.Join(" ", mParts) + "}";
    }
}

namespace Android.Content.Res
{
    public class Configuration
    {
        internal string Orientation = "portrait";
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }
}

namespace Android.Net
{
    public class ConnectivityManager
    {
        readonly bool mOnline;
        internal ConnectivityManager(bool online) => mOnline = online;
        /// <summary>Null while the phone is offline: no network is active.</summary>
        public NetworkInfo ActiveNetworkInfo => mOnline ? new NetworkInfo() : null;
    }

    public class NetworkInfo
    {
        /// <summary>
        /// Fixed true here; on Android these report the network's actual state.
        /// </summary>
        public bool IsConnected => true;
        public bool IsAvailable => true;
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        readonly int mArgb;
        public Color(int argb) => mArgb = argb;
        public static Color Transparent => new Color(0);
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(-1);
        public override string ToString() => "#" + mArgb.ToString("X8");
    }

    public class PorterDuff
    {
        public enum Mode
        {
            SrcAtop,
        }
    }
}
