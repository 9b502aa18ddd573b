/*
 * Pairs one database polyline with a drawable map shape and a selection flag for the boundary
 * picker. The constructor copies each segment into the shape. ToggleSelection flips the flag and
 * recolors the shape red when selected and dark gray when not. ToSmartString lets the item appear
 * in choice lists using the polyline's own text.
 */
using System;
using System.Drawing;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Map;

// single entry in a list of map boundaries (polylines) to be selected for effective GM volume calculation
class MapPolylineItem : INLFormattableSmartString
{

    // the database polyline
    public IGCPolyline SourcePolyline;

    //the graphical representation of the object
    public MapPolyline Shape;

    // selection state
    protected bool Selected = false;

    // true if this object is selected
    public bool IsSelected => Selected;

    /// <summary>
    /// The explicit cast throws if the source polyline does not implement
    /// INLFormattableSmartString.
    /// </summary>
    public NLSmartString ToSmartString() => ((INLFormattableSmartString)SourcePolyline).ToSmartString();
    public override string ToString() => ToSmartString().ToString();

    public void ToggleSelection()
    {
        Selected = !Selected;

        if (Selected)
        {
            Shape.Color = Color.Red;
        }
        else {
            Shape.Color = Color.DarkGray;
        }
    }

    public MapPolylineItem(IGCPolyline pl)
    {
        SourcePolyline = pl;

        //create the map polyline
        Shape = new MapPolyline();

        // Line and arc segments map to their map counterparts. Any other segment type is drawn as
        // a straight line between its two end points.
        for (int i = 0; i < pl.SegmentCount; i++)
        {
            IGCSegment seg = pl.GetSegment(i);
            if (seg.Type == SegmentType.SegmentType_Line)
            {
                MapLineSegment line = new MapLineSegment();
                line.Location1 = seg.Point1.Location;
                line.Location2 = seg.Point2.Location;
                Shape.AddSegment(line);
            }
            else if (seg.Type == SegmentType.SegmentType_Arc)
            {
                // Besides the end points, an arc also copies its Left flag and radius point so
                // that its curvature is kept.
                IGCArcSegment arc = seg as IGCArcSegment;
                MapArcSegment arcSeg = new MapArcSegment();
                arcSeg.Location1 = seg.Point1.Location;
                arcSeg.Location2 = seg.Point2.Location;
                arcSeg.Left = arc.Left;
                arcSeg.RadiusLocation = arc.RadiusPoint;
                Shape.AddSegment(arcSeg);
            }
            else
            {
                MapLineSegment line = new MapLineSegment();
                line.Location1 = seg.Point1.Location;
                line.Location2 = seg.Point2.Location;
                Shape.AddSegment(line);
            }
        }

        // The starting color is the same as the deselected color in ToggleSelection, matching
        // Selected being false.
        Shape.LineWidth = 3;
        Shape.Color = Color.DarkGray;
    }
}
