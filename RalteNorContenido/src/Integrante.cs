/*
 * Holds one team member read from an Integrante element, whose body file is looked up inside the
 * owning team's resource folder.
 */
using System.Xml.Linq;

namespace RalteNor.Contenido
{
    public class Integrante
    {
        public Integrante(Equipo equipo, XElement integrante)
        {
            Equipo = equipo;
            Nombre = integrante.Attribute(XName.Get("nombre")).Value;
           

            Archivo = integrante.Attribute(XName.Get("archivo")).Value;
        }

        public string Nombre { get; set; }

        protected string Archivo { get; set; }

        public Equipo Equipo { get; set; }

        public string GetContenido()
        {
            // Archivo is relative, so it is joined to the team's dotted folder prefix.
            return Contenidos.GetArchivo(Equipo.Carpeta + Archivo);
        }

        public override string ToString()
        {
            return Nombre;
        }
    }
}
