/*
 * Loads one team from its equipo.xml resource, taking the team name from the root and one
 * Integrante per Integrante child, then orders the members by name.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace RalteNor.Contenido
{
    public class Equipo
    {
        public Equipo(string carpeta)
        {
            Carpeta = carpeta;

            Integrantes = new List<Integrante>();

            XDocument xDoc = XDocument.Parse(Contenidos.GetArchivo(carpeta + "equipo.xml"));

            NombreEquipo = xDoc.Root.Attribute(XName.Get("nombre")).Value;
            
            var elements = xDoc.Root.Elements(XName.Get("Integrante"));
            foreach (var element in elements)
            {
                Integrantes.Add(new Integrante(this, element));
            }

            // CompareTo on strings is culture-sensitive, so the order follows the current culture.
            Integrantes.Sort((x, y) => x.Nombre.CompareTo(y.Nombre));
        }

        public List<Integrante> Integrantes { get; set; }
        public string NombreEquipo { get; set; }
        internal string Carpeta { get; set; }
    }
}
