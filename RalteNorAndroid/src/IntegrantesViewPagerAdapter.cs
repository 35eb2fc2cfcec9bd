/*
 * Splits the member list into pages of six, each an IntegrantesFragment configured through a
 * Bundle, and relays each page's row-click and next events through its own events.
 * FragmentStatePagerAdapter calls Count to size the pager and GetItem whenever it needs a page.
 */
using System;
using RalteNor.Contenido;
using System.Collections.Generic;
using Android.Support.V4.App;
using Java.Lang;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Graphics;

namespace RalteNor.Android
{
    public class IntegrantesViewPagerAdapter : FragmentStatePagerAdapter
    {
        public delegate void IntegranteClickedHandler(Integrante integrante);
        public delegate void NextClickedHandler();
        public event IntegranteClickedHandler IntegranteClicked;
        public event NextClickedHandler NextClicked;
        List<Integrante> mIntegrantes;
        public IntegrantesViewPagerAdapter(List<Integrante> integrantes, FragmentManager fm)
            : base(fm)
        {
            mIntegrantes = integrantes;
        }

        public override int Count
        {
            get
            {
                // Rounds up the number of pages: 14 members gives 2 + 1 = 3, 12 gives 2, and 0
                // gives 0.
                return ((mIntegrantes.Count / 6) + ((mIntegrantes.Count % 6 == 0) ? 0 : 1));
            }
        }

        public override Fragment GetItem(int position)
        {
            var fragment = new IntegrantesFragment();
            var arguments = new Bundle();
            // Takes six members from the page's start, or the remainder on the last page: with 14
            // members, position 2 starts at 12, and since 18 exceeds 14 it takes 14 - 12 = 2.
            arguments.PutSerializable("Integrantes", new ListHolder(mIntegrantes.GetRange(position * 6, ((position * 6 + 6) <= mIntegrantes.Count) ? 6 : mIntegrantes.Count - (position * 6))));
            // True only when more than six members remain from this page's start: with 14,
            // position 1 leaves 8 (true) and position 2 leaves 2 (false); with 12, position 1
            // leaves exactly 6 (false).
            arguments.PutBoolean("HasNext", (mIntegrantes.Count - position * 6 > 6));
            fragment.Arguments = arguments;
            // Each new page forwards its events to whoever subscribed to this adapter.
            fragment.IntegranteClicked += (Integrante integrante) =>
            {
                if (IntegranteClicked != null)
                {
                    IntegranteClicked(integrante);
                }
            };
            fragment.NextClicked += () =>
            {
                if (NextClicked != null)
                {
                    NextClicked();
                }
            };

            return fragment;
        }

        /// <summary>
        /// Wraps the list in a Java object implementing ISerializable so PutSerializable accepts
        /// it; IntegrantesFragment casts the argument back to this type.
        /// </summary>
        public class ListHolder : Java.Lang.Object, Java.IO.ISerializable
        {
            public ListHolder(List<Integrante> integrantes)
            {
                Integrantes = integrantes;
            }
            public List<Integrante> Integrantes
            {
                get;
                set;
            }
        }
    }
}
