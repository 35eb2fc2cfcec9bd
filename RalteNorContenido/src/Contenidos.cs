/*
 * Reads content embedded as manifest resources in the assembly passed to Init. Resource names
 * under the Menu and Equipos prefixes are grouped into folders, and each folder becomes a Capitulo
 * or an Equipo. Those classes read their XML and body files back through GetArchivo. Init must run
 * first, since every other member reads the static fields it sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace RalteNor.Contenido
{
    public static class Contenidos
    {
        static Assembly sAssembly;
        static string sMenuPrefix;
        static IReachability sReachability;
        static string sEquiposPrefix;

        public static void Init(Assembly assembly, IReachability reachability)
        {
            sAssembly = assembly;
            sMenuPrefix = assembly.GetName().Name + ".Contenido.Menu.";
            sEquiposPrefix= assembly.GetName().Name + ".Contenido.Equipos.";
            sReachability = reachability;
        }

        internal static bool IsConnected
        {
            // Asks the reachability object on every read, with no caching.
            get { return sReachability.IsConnected(); }

        }

        public static List<Capitulo> GetCapitulos()
        {
            List<Capitulo> capitulos = new List<Capitulo>();

            List<string> folders = GetSubfolders(sMenuPrefix);
            foreach (var folder in folders)
            {
                // The trailing dot makes the folder a prefix that Capitulo joins directly with
                // file names.
                Capitulo capitulo = new Capitulo(sMenuPrefix + folder + ".");

                capitulos.Add(capitulo);
            }
            return capitulos;
        }
        public static List<Equipo> GetEquipos()
        {
            List<Equipo> equipos = new List<Equipo>();

            List<string> folders = GetSubfolders(sEquiposPrefix);
            foreach (var folder in folders)
            {
                Equipo equipo = new Equipo(sEquiposPrefix + folder + ".");

                equipos.Add(equipo);
            }
            return equipos;
        }

        public static string GetArchivo(string archivo)
        {
            return GetEmbeddedResourceString(archivo);
        }

        /// <summary>
        /// Takes the segment between the prefix and the next dot. With prefix "A.Contenido.Menu.",
        /// resource "A.Contenido.Menu.Cap1.capitulo.xml" gives "Cap1". Distinct collapses the
        /// several files of one folder into a single entry.
        /// </summary>
        static List<string> GetSubfolders(string pFolder)
        {
           

            return sAssembly.GetManifestResourceNames()
                      .Where(file => file.StartsWith(pFolder))
                      .Select(file => file.Substring(pFolder.Length, file.IndexOf(".", pFolder.Length) - pFolder.Length )).Distinct().ToList();
        }
        private static string GetEmbeddedResourceString(string resourceFileName)
        {
            var stream = GetEmbeddedResourceStream(resourceFileName);
            // A missing or ambiguous resource yields a single space rather than null.
            if (stream == null)
                return " ";
            else
            {
                using (var streamReader = new StreamReader(stream))
                {
                    return streamReader.ReadToEnd();
                }
            }


        }

        private static Stream GetEmbeddedResourceStream(string resourceFileName)
        {
            var resourceNames = sAssembly.GetManifestResourceNames();
            // Matches by case-insensitive suffix, so callers pass the full dotted path. Two or
            // more matches are treated like none.
            var matchingResources =
                resourceNames.Where(x => x.EndsWith(resourceFileName, StringComparison.OrdinalIgnoreCase)).ToArray();

            if (!matchingResources.Any())
                return null;

            if (matchingResources.Count() > 1)
                return null;

            return sAssembly.GetManifestResourceStream(matchingResources.Single());
        }
    }
}
