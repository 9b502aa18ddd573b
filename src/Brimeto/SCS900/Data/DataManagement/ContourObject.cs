/*
 * Map objects for contours share one base that holds colour, selection state and an always-draw
 * flag. Each subtype supplies its own visibility test, hit test and extents update through the
 * abstract members. ContourLine keeps its two endpoints in a two-element array and answers all
 * three tests from them, reporting itself as MapObjectType.ContourLine. ContourPolyline reuses
 * MapPolyline and adds only a dash style that defaults to solid.
 */
using System.Drawing;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Common;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Map;

namespace Brimeto.SCS900.Data.DataManagement
{
    public abstract class ContourObject : IMapObject
    {
        protected Color _color;
        protected bool _selected = false;
        protected bool _bAlwaysDraw = false;

        public ContourObject()
        {
        }

        public bool SelectFlag
        {
            get { return _selected; }
            set { _selected = value; }
        }
        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }
        public bool AlwaysDrawFlag
        {
            get
            {
                return _bAlwaysDraw;
            } 
            set
            {
                _bAlwaysDraw = value;
            }
        }

        /// <summary>
        /// Subclasses decide visibility, hit testing and extents from their own geometry;
        /// ContourLine below uses its two endpoints for all three.
        /// </summary>
        public abstract bool IsInView(NLExtents extents);
        public abstract bool IsSelected(double x, double y, double srchRadius);
        public abstract bool UpdateExtents(NLExtents extents);
        public abstract MapObjectType GetMapObjectType();
    };

    public class ContourLine : ContourObject, IMapLine
    {
        /// <summary>
        /// Both constructors allocate exactly two entries, and Location1 and Location2 read and
        /// write index 0 and 1, so any array placed here must keep at least two elements.
        /// </summary>
        public NLLocation[] Locations;
        protected bool        _drawArrowsFlag;
        protected int         _lineWidth;
        protected string      _name;
        private System.Drawing.Drawing2D.DashStyle _dashStyle;
        /// <summary>
        /// Defaults to false, and the copy constructor does not carry it over.
        /// </summary>
        public bool            m_bContourBold = false;

        public NLLocation Location1
        {
            get { return Locations[0]; }
            set { Locations[0] = value; }
        }
        public NLLocation Location2
        {
            get { return Locations[1]; }
            set { Locations[1] = value; }
        }
        public bool DrawArrowsFlag 
        {
            get { return _drawArrowsFlag; }
            set { _drawArrowsFlag = value; }
        }
        public int LineWidth
        {
            get { return _lineWidth; }
            set { _lineWidth = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
		public System.Drawing.Drawing2D.DashStyle DashStyle
        {
            get { return _dashStyle; }
            set { _dashStyle = value; }
        }

		public ContourLine()
        {
            Locations = new NLLocation[2];
            // A new line draws solid until DashStyle is changed.
            DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
        }

        /// <summary>
        /// Copies endpoints, colour, name, width, dash style and flags into a fresh two-element
        /// array, so setting Location1 or Location2 on one line does not change the other's array.
        /// SelectFlag and m_bContourBold are not copied and start false.
        /// </summary>
        public ContourLine( ContourLine line )
        {
            Locations = new NLLocation[2];
            this.DrawArrowsFlag = line.DrawArrowsFlag;
            this.Name = line.Name;
            this.LineWidth = line.LineWidth;
            this.AlwaysDrawFlag = line.AlwaysDrawFlag;
            this.Locations[1] = line.Location2;
            this.Color = line.Color;
            this.Locations[0] = line.Location1;
            this.DashStyle = line.DashStyle;
            this.DrawArrowsFlag = line.DrawArrowsFlag;
        }

        public override bool IsInView(NLExtents extents)
        {
            // The line counts as visible unless the extents report the box given by its two
            // endpoints as out of bounds.
            return (!extents.IsBoxOutOfExtents(Location1, Location2));
        }
        public override bool IsSelected(double x, double y, double srchRadius)
        {
            // Tests a circle of radius srchRadius around the pick point (x, y) against the segment
            // between the two endpoints.
            NLMath.ISCIRCLEONLINE circleOnLine = NLMath.IsCircleOnLine(Location1, Location2, x, y, srchRadius);

            // Any of these four relations counts as a hit; every other result from IsCircleOnLine
            // means the pick missed.
            if (circleOnLine == NLMath.ISCIRCLEONLINE.ISCIRCLEONLINE_INSIDE ||
                circleOnLine == NLMath.ISCIRCLEONLINE.ISCIRCLEONLINE_TOUCHING ||
                circleOnLine == NLMath.ISCIRCLEONLINE.ISCIRCLEONLINE_OVERLAPED ||
                circleOnLine == NLMath.ISCIRCLEONLINE.ISCIRCLEONLINE_INSIDE_BUT_FAR)
            {
                return true;
            }

            return false;
        }
        public override bool UpdateExtents(NLExtents extents)
        {
            // Adding both endpoints makes the extents grow to cover the whole segment; the method
            // reports success in every case.
            extents.AddPoint(Locations[0]);
            extents.AddPoint(Locations[1]);
            return true;
        }
        public override MapObjectType GetMapObjectType()
        {
            return MapObjectType.ContourLine;
        }
    };

    public class ContourPolyline : MapPolyline
    {
        private System.Drawing.Drawing2D.DashStyle _dashStyle;

        public System.Drawing.Drawing2D.DashStyle DashStyle
        {
            get { return _dashStyle; }
            set { _dashStyle = value; }
        }

        public ContourPolyline()
        {
            DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
        }
    };
}
