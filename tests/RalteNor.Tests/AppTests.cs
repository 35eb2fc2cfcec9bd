/*
 * Runs the app end to end on a Phone loaded with the MainActivity assembly, plays actions such as
 * home, tap:, menu:, rotate, scroll: and swipe:, and checks the screen text printed after each
 * one. Play and PlayOn return the launch screen at index 0, then one screen per action, so
 * screens[n] is the state after the nth action. A fresh Phone per Play call keeps tests from
 * sharing app state. The last test skips the phone and builds the member pager directly over
 * content loaded through Contenidos.Init.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Android;
using RalteNor.Android;
using RalteNor.Contenido;
using Xunit;

namespace RalteNor.Tests
{
    /// <summary>Each job as a user plays it: the app launched on the phone, the screen read after each action.</summary>
    public class AppTests
    {
        /// <summary>
        /// Marks the highlighted member tab; the other tabs print textColor=#FFFFFFFF, so counting
        /// this string counts highlighted rows.
        /// </summary>
        const string Seleccionado = "textColor=#FF000000";

        static string[] Play(params string[] actions) => PlayOn(new Phone(typeof(MainActivity).Assembly), actions);

        /// <summary>
        /// The Prepend argument phone.Screen() is evaluated before ToArray runs the lazy Select, so
        /// the launch screen is captured before any action is played.
        /// </summary>
        static string[] PlayOn(Phone phone, string[] actions) => actions.Select(phone.Do).Prepend(phone.Screen()).ToArray();

        /// <summary>
        /// Escaping makes characters such as #, quotes and parentheses match literally; the count
        /// is of non-overlapping occurrences.
        /// </summary>
        static int Count(string screen, string text) => Regex.Matches(screen, Regex.Escape(text)).Count;

        [Fact]
        public void StartShowsTheEmptyChapterPageAndTheDrawerSections()
        {
            var screens = Play("home");
            Assert.Contains("title=RalteNor menu: Compartir\n", screens[0]);
            Assert.Contains("ImageView #splash", screens[0]);
            // Removing #drawer_layout first stops that id from matching #drawer as a prefix, so
            // the check fails only if the drawer itself is shown at launch.
            Assert.DoesNotContain("#drawer", screens[0].Replace("#drawer_layout", ""));
            // The newline and indentation pin the section title Educación directly under the
            // Capítulo 1 header, not just somewhere on the screen.
            Assert.Contains("TextView #txtHadashi \"Capítulo 1\"\n          TextView #txtTitle \"Educación\"", screens[1]);
            Assert.Contains("TextView #txtHadashi \"Capítulo 2\"", screens[1]);
            Assert.Contains("TextView #txtTitle \"Equipos\"", screens[1]);
            // Section items stay hidden until their header is tapped.
            Assert.DoesNotContain("Introducción", screens[1]);
        }

        [Fact]
        public void HomeOpensAndClosesTheDrawerAndRebuildsTheMenu()
        {
            var screens = Play("home", "home");
            // While the drawer is open the menu is rebuilt with no items, shown as an empty list
            // after "menu: ".
            Assert.Contains("(portrait,open) logo=@drawable/logo_h title=RalteNor menu: \n", screens[1]);
            Assert.Contains("ScrollView #drawer", screens[1]);
            // A second home must restore the launch screen exactly, menu included.
            Assert.Equal(screens[0], screens[2]);
        }

        [Fact]
        public void SectionHeaderShowsAndHidesItsItems()
        {
            var screens = Play("home", "tap:Capítulo 1", "tap:Educación", "tap:Equipos");
            // Tapping Capítulo 1 lists its three items in order; Hospitales belongs to Capítulo 2
            // and must not appear.
            Assert.Contains("#txtTitle \"Introducción\"\n          TextView #txtTitle \"Escuelas\"\n          TextView #txtTitle \"Becas\"\n", screens[2]);
            Assert.DoesNotContain("Hospitales", screens[2]);
            // A second tap on the same header collapses it back to the screen before it was
            // opened.
            Assert.Equal(screens[1], screens[3]);
            Assert.Contains("#txtTitle \"Equipo Económico\"\n          TextView #txtTitle \"Equipo Social\"\n", screens[4]);
        }

        [Fact]
        public void RotationKeepsTheScreenAndReachesTheDrawerToggle()
        {
            var screens = Play("home", "tap:Capítulo 1", "rotate");
            Assert.Contains("(landscape,open)", screens[3]);
            // Swapping landscape back to portrait means rotation may change only the orientation
            // flag, with the drawer and expanded section kept.
            Assert.Equal(screens[2], screens[3].Replace("landscape", "portrait"));
        }

        [Fact]
        public void PickingAPageLoadsItInTheChapterScreen()
        {
            var screens = Play("home", "tap:Capítulo 1", "tap:Introducción", "home", "tap:Becas",
                "home", "tap:Equipos", "tap:Equipo Social", "home", "tap:Escuelas");
            // Picking Introducción loads the chapter's own page, titled with the section name
            // Educación under the chapter header.
            Assert.Contains("#txtTitle \"Educación\"\n        TextView #txtHeader \"Capítulo 1\"\n", screens[3]);
            // The page HTML ends the WebView line, which also reports software layer and a scroll
            // position at the top.
            Assert.Contains("<p>Texto de ejemplo sobre educación.</p></font></div></body></html> layerType=Software scroll=0,0\n", screens[3]);
            Assert.DoesNotContain("#splash", screens[3]);
            Assert.DoesNotContain("ScrollView", screens[3]);
            Assert.Contains("#txtTitle \"Becas\"", screens[5]);
            Assert.Contains("sobre becas.", screens[5]);
            // Screens[8] is a team page with an empty menu; returning to a chapter page brings
            // Compartir back.
            Assert.Contains("menu: Compartir\n", screens[10]);
            Assert.Contains("#txtTitle \"Escuelas\"\n        TextView #txtHeader \"Capítulo 1\"\n", screens[10]);
            Assert.DoesNotContain("#splash", screens[10]);
        }

        [Fact]
        public void VideoBlockShowsOnlyWhileOnline()
        {
            var actions = new[] { "home", "tap:Capítulo 1", "tap:Escuelas" };
            Assert.Contains("<img src=\"http://img.youtube.com/vi/vid123/0.jpg\" />", Play(actions)[3]);
            // The offline phone drops the video block while keeping the page text.
            var offline = PlayOn(new Phone(typeof(MainActivity).Assembly, offline: true), actions)[3];
            Assert.DoesNotContain("youtube", offline);
            Assert.Contains("sobre escuelas.", offline);
        }

        [Fact]
        public void ScrollToTopControlPutsTheWebViewAtTheTop()
        {
            var screens = Play("home", "tap:Capítulo 2", "tap:Hospitales", "scroll:#webView1", "tap:#su_sirve");
            // The scroll action moves the WebView to 0,500; tapping #su_sirve then resets it to
            // 0,0.
            Assert.Contains("scroll=0,500\n", screens[4]);
            Assert.Contains("scroll=0,0\n", screens[5]);
        }

        [Fact]
        public void ShareStartsAChooserWithTheLinkOfThePageShown()
        {
            var screens = Play("menu:Compartir", "home", "tap:Capítulo 2", "tap:Hospitales", "menu:Compartir");
            // Shared from the launch screen, the chooser wraps a SEND intent carrying the store
            // link and a fixed subject.
            Assert.EndsWith("\nstarted {android.intent.action.CHOOSER android.intent.extra.INTENT={android.intent.action.SEND text/plain "
                + "android.intent.extra.TEXT=http://play.google.com/store/apps/details?id=uy.raltenor.app "
                + "android.intent.extra.SUBJECT=Propuestas para gobernar} android.intent.extra.TITLE=Compartir}\n", screens[1]);
            Assert.Contains("android.intent.extra.TEXT=http://example.org/salud ", screens[5]);
            // Once a page is shown its own link is shared, and exactly one started line appears in
            // that screen.
            Assert.Equal(1, Count(screens[5], "started"));
        }

        [Fact]
        public void OpeningATeamShowsItsFirstMemberAndPagesOfSix()
        {
            var screens = Play("home", "tap:Equipos", "tap:Equipo Económico", "menu:Compartir", "home", "tap:Equipo Social");
            // A team page has no menu items, so the later menu:Compartir reports the item as
            // missing.
            Assert.Contains("menu: \n", screens[3]);
            Assert.Contains("#txtNombreIntegrante \"Ana Pereira\"\n      TextView #txtCurriculum \"Currículum de ejemplo de ana.\"\n", screens[3]);
            // The highlighted row has a white background, black text and its arrow tinted and
            // turned 90 degrees; other rows keep the row drawable and rotation 0.
            Assert.Contains("LinearLayout background=#FFFFFFFF\n              TextView #txtTabName \"Ana Pereira\" " + Seleccionado
                + "\n              ImageView #imageView1 colorFilter=#FF000000 SrcAtop rotation=90\n", screens[3]);
            Assert.Contains("LinearLayout background=@drawable/IntegranteRow\n              TextView #txtTabName \"Bruno Díaz\" textColor=#FFFFFFFF\n"
                + "              ImageView #imageView1 rotation=0\n", screens[3]);
            Assert.Equal(6, Count(screens[3], "#txtTabName"));
            // Seven members at six per page give two pages, so page one shows the next arrow;
            // Equipo Social has two members, one page and no arrow.
            Assert.Contains("page=1/2", screens[3]);
            Assert.Contains("ImageView #imageviewNext", screens[3]);
            Assert.Equal("no menu item Compartir\n", screens[4]);
            Assert.Contains("#txtNombreIntegrante \"Inés Castro\"", screens[6]);
            Assert.Contains("page=1/1", screens[6]);
            Assert.Equal(2, Count(screens[6], "#txtTabName"));
            Assert.DoesNotContain("imageviewNext", screens[6]);
        }

        [Fact]
        public void TappingAMemberShowsItAndMovesTheHighlight()
        {
            var screen = Play("home", "tap:Equipos", "tap:Equipo Económico", "tap:Carlos Gómez")[4];
            Assert.Contains("#txtNombreIntegrante \"Carlos Gómez\"\n      TextView #txtCurriculum \"Currículum de ejemplo de carlos.\"\n", screen);
            Assert.Contains("\"Carlos Gómez\" " + Seleccionado, screen);
            Assert.Equal(1, Count(screen, Seleccionado));
        }

        [Fact]
        public void NextArrowAndSwipeMoveThroughThePages()
        {
            // The arrow moves to page two, which holds only the seventh member; the swipe returns
            // to page one.
            var screens = Play("home", "tap:Equipos", "tap:Equipo Económico", "tap:#imageviewNext", "tap:Sofía Rodríguez", "swipe:#viewPager1:0");
            Assert.Contains("page=2/2", screens[4]);
            Assert.Equal(1, Count(screens[4], "#txtTabName \"Sofía Rodríguez\""));
            Assert.DoesNotContain("imageviewNext", screens[4]);
            Assert.Contains("\"Sofía Rodríguez\" " + Seleccionado, screens[5]);
            Assert.Contains("page=1/2", screens[6]);
            Assert.Equal(6, Count(screens[6], "#txtTabName"));
            // The highlight follows Sofía onto page two, so page one shows no highlighted row
            // after the swipe.
            Assert.DoesNotContain(Seleccionado, screens[6]);
        }

        [Fact]
        public void PagerSplitsMembersInPagesOfSix()
        {
            // Init is given null in place of a reachability check.
            Contenidos.Init(typeof(Contenidos).Assembly, null);
            var integrantes = Contenidos.GetEquipos()[0].Integrantes;
            var siete = new IntegrantesViewPagerAdapter(integrantes, null);
            // Seven members split into ceil(7/6) = 2 pages; page index 1 holds only the seventh
            // member and reports no next page.
            Assert.Equal(2, siete.Count);
            var pagina = siete.GetItem(1).Arguments;
            Assert.Equal(new[] { "Sofía Rodríguez" }, ((IntegrantesViewPagerAdapter.ListHolder)pagina.GetSerializable("Integrantes")).Integrantes.Select(i => i.Nombre));
            Assert.False(pagina.GetBoolean("HasNext"));
            Assert.True(siete.GetItem(0).Arguments.GetBoolean("HasNext"));

            // Exactly six members is the boundary: one full page with HasNext false.
            var seis = new IntegrantesViewPagerAdapter(integrantes.GetRange(0, 6), null);
            Assert.Equal(1, seis.Count);
            Assert.Equal(6, ((IntegrantesViewPagerAdapter.ListHolder)seis.GetItem(0).Arguments.GetSerializable("Integrantes")).Integrantes.Count);
            Assert.False(seis.GetItem(0).Arguments.GetBoolean("HasNext"));
        }
    }
}
