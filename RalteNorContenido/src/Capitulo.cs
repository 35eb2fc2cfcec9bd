/*
 * Loads one chapter from its capitulo.xml resource. The root attributes give the name, title, link
 * and body file, and each Subcapitulo child element becomes a section.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace RalteNor.Contenido
{
    public class Capitulo : Pagina
    {
        internal string Carpeta { get; set; }

        public Capitulo(string carpeta)
        {
            Carpeta = carpeta;
            Subcapitulos = new List<Subcapitulo>();

            XDocument xDoc = XDocument.Parse(Contenidos.GetArchivo(carpeta + "capitulo.xml"));

            // The nombre, titulo, link and archivo attributes are required, because a missing one
            // makes .Value throw.
            NombreCapitulo = xDoc.Root.Attribute(XName.Get("nombre")).Value;
            Titulo = xDoc.Root.Attribute(XName.Get("titulo")).Value;
         
            Link = xDoc.Root.Attribute(XName.Get("link")).Value;

            Archivo = xDoc.Root.Attribute(XName.Get("archivo")).Value;

            var elements = xDoc.Root.Elements(XName.Get("Subcapitulo"));
            foreach (var element in elements)
            {
                // This runs after NombreCapitulo and Link are set, because each Subcapitulo copies
                // both from this parent.
                Subcapitulos.Add(new Subcapitulo(this, element));
            }
        }

      

        public List<Subcapitulo> Subcapitulos { get; set; }


        protected override string GetContenido()
        {
           return  Contenidos.GetArchivo(Carpeta + Archivo); 
        }


    }
}
