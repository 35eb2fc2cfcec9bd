/*
 * Checks the content layer directly: chapters, sections and teams read from the assembly's
 * embedded content, page HTML with and without a video block, and GetArchivo's fallback for names
 * it cannot resolve. Contenidos is static and is also initialised by AppTests, so the assembly
 * attribute turns off parallel test runs to keep Init calls from interleaving. xUnit builds a new
 * instance per test, so the constructor reruns Init with a fresh Red that reports connected.
 */
using System.Linq;
using RalteNor.Contenido;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalteNor.Tests
{
    public class ContenidosTests
    {
        /// <summary>
        /// Reachability stub whose answer each test can switch through Conectado.
        /// </summary>
        class Red : IReachability
        {
            public bool Conectado = true;
            public bool IsConnected() => Conectado;
        }

        readonly Red red = new Red();

        public ContenidosTests() => Contenidos.Init(typeof(Contenidos).Assembly, red);

        [Fact]
        public void ReadsChaptersAndTeamsFromTheEmbeddedContent()
        {
            var capitulos = Contenidos.GetCapitulos();
            Assert.Equal(new[] { "Capítulo 1", "Capítulo 2" }, capitulos.Select(c => c.NombreCapitulo));
            Assert.Equal(new[] { "Escuelas", "Becas" }, capitulos[0].Subcapitulos.Select(s => s.Titulo));
            Assert.Equal("http://example.org/educacion", capitulos[0].Subcapitulos[1].Link);
            Assert.Contains("sobre educación.</p></font>", capitulos[0].GetAndroidHTML());

            var equipos = Contenidos.GetEquipos();
            Assert.Equal(new[] { "Equipo Económico", "Equipo Social" }, equipos.Select(e => e.NombreEquipo));
            Assert.Equal(new[] { "Ana Pereira", "Bruno Díaz", "Carlos Gómez", "Elena Torres", "Lucía Méndez", "Martín Silva", "Sofía Rodríguez" },
                equipos[0].Integrantes.Select(i => i.Nombre));
            Assert.Equal("Currículum de ejemplo de ana.", equipos[0].Integrantes[0].GetContenido());
        }

        [Fact]
        public void VideoBlockOnlyForAPageWithAVideoWhileOnline()
        {
            var capitulo = Contenidos.GetCapitulos()[0];
            var conVideo = capitulo.Subcapitulos[0];
            // Only the first section has a video; GetHTML embeds it, while GetAndroidHTML shows a
            // thumbnail linking to the mobile watch page.
            Assert.Contains("src=\"http://www.youtube.com/embed/vid123\"", conVideo.GetHTML());
            Assert.Contains("<img src=\"http://img.youtube.com/vi/vid123/0.jpg\" /><a href=\"http://m.youtube.com/watch?v=vid123\">", conVideo.GetAndroidHTML());
            Assert.DoesNotContain("youtube", capitulo.Subcapitulos[1].GetHTML() + capitulo.Subcapitulos[1].GetAndroidHTML());

            // Switching off after Init still takes effect, showing connectivity is checked when
            // the HTML is built.
            red.Conectado = false;
            Assert.DoesNotContain("youtube", conVideo.GetHTML() + conVideo.GetAndroidHTML());
            Assert.Contains("sobre escuelas.", conVideo.GetAndroidHTML());
        }

        [Fact]
        public void MissingOrAmbiguousFileGivesASpace()
        {
            // Both names yield a single space instead of throwing.
            Assert.Equal(" ", Contenidos.GetArchivo("RalteNorContenido.Contenido.Menu.Capitulo1.no.html"));
            Assert.Equal(" ", Contenidos.GetArchivo("capitulo.xml"));
        }
    }
}
