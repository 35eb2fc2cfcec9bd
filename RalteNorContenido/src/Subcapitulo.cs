/*
 * Represents one section of a chapter. Its title, file and optional video come from its XML
 * element, while the chapter name, link and resource folder come from the parent Capitulo.
 */
using System.Xml.Linq;

namespace RalteNor.Contenido
{
    public class Subcapitulo : Pagina
    {
        public Subcapitulo(Capitulo padre, XElement subcapitulo)
        {
            Capitulo = padre;
            NombreCapitulo = Capitulo.NombreCapitulo;
            Titulo = subcapitulo.Attribute(XName.Get("titulo")).Value;
            Link = Capitulo.Link;
            Archivo = subcapitulo.Attribute(XName.Get("archivo")).Value;
            // VideoId stays null without the videoId attribute, which suppresses the video block in
            // the generated HTML.
            if (subcapitulo.Attribute(XName.Get("videoId")) != null)
                VideoId = subcapitulo.Attribute(XName.Get("videoId")).Value;
        }

        public Capitulo Capitulo { get; set; }

        protected override string GetContenido()
        {
            // Resolves the section's file inside the parent chapter's folder, not a folder of its
            // own.
            return Contenidos.GetArchivo(Capitulo.Carpeta + Archivo);
        }
    }
}
