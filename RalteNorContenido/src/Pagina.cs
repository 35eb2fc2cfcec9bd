/*
 * Wraps a page body in a full HTML document in two variants. GetHTML embeds the video player in an
 * iframe, while GetAndroidHTML shows the video thumbnail with a play icon linking to the mobile
 * watch page. Subclasses supply the body through GetContenido.
 */
using System;

namespace RalteNor.Contenido
{
    public abstract class Pagina
    {
     
        protected abstract string GetContenido();

        public string GetHTML()
        {
            string retorno = "<html><head><style type=\"text/css\">iframe {margin-top:0px;}body {background-color: transparent;}</style></head><body style=\"margin:0\">";

            // The video block is left out when VideoId is null or the device is offline, leaving
            // only the text.
            retorno += VideoId == null || !Contenidos.IsConnected ? String.Empty : "<iframe width=\"100%\" height=\"200px\" src=\"http://www.youtube.com/embed/" + VideoId +"\" frameborder=\"0\" allowfullscreen></iframe>";
            retorno += "<p/><p/>";
            // The body is inserted without escaping, so resource files carry ready HTML markup.
            retorno += "<div style=\"color:#000000\" align=\"justify\"><font face=\"HelveticaNeue\" size=\"3\">" + GetContenido() + "</font></div>";
          
            retorno += "</body></html>";

            return retorno;
        }


        public string GetAndroidHTML()
        {
            // The negative margins are half the link's size: 100px wide and 80px high give -50px
            // and -40px. With top and left at 50%, this centers the play icon over the thumbnail.
            string retorno = "<html><head><style type=\"text/css\">"+
 ".video { position: relative; }\n"+
 "\n"+
".video a {\n"+
    "   \n"+
   "   display: block;\n"+
    "   background: url(file:///android_asset/play.png) no-repeat center center;\n"+
    "   \n"+
"width:100px;\n"+
"height:80px;\n"+ 
"margin-left:-50px;\n"+ 
"margin-top:-40px;\n"+
"position:absolute;\n"+
"top :50%;\n"+
"left:50%;}"+
".video img { width:100%;\n"+
"; }"+


"</style></head><body style=\"margin:0\">";

            retorno += VideoId == null || !Contenidos.IsConnected ? String.Empty : "<div class=\"video\"><img src=\"http://img.youtube.com/vi/" + VideoId + "/0.jpg\" /><a href=\"http://m.youtube.com/watch?v=" + VideoId + "\"></a></div>";
                
            retorno += "<p/><p/>";
            retorno += "<div style=\"color:#000000\" align=\"justify\"><font face=\"HelveticaNeue\" size=\"3\">" + GetContenido() + "</font></div>";


            retorno += "</body></html>";

            return retorno;
        }
        public string Titulo { get; set; }
        public string Link { get; set; }
        internal string Archivo { get; set; }
        public string NombreCapitulo { get; set; }

        public string VideoId { get; set; }
    }
}
