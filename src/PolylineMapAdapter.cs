/*
 * Wraps a data polyline together with a map drawing of it and a user flag. The constructor copies
 * each segment into a MapPolyline, keeping arcs as arcs and drawing every other segment type as a
 * straight line. It then styles the result as a thick red line. The adapter's text form is the
 * text of the wrapped polyline.
 */
using System;
using System.Drawing;

using Brimeto.Notelib;

using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Map;

/// <summary>
/// A polyline, on the map
/// </summary>
internal class PolylineMapAdapter : INLFormattableSmartString
{
  public IGCPolyline polyline;
  public MapPolyline mapPolyline;
  /// <summary>
  /// Starts false and is changed only by ToggleFlag.
  /// </summary>
  protected Boolean flagged;

  public NLSmartString ToSmartString()
  {
    return polyline.ToSmartString();
  }
  public override String ToString()
  {
    return ToSmartString().ToString();
  }
  public Boolean IsFlagged => flagged;

  public void ToggleFlag()
  {
    // Flips the flag, so two calls restore the previous state.
    if (!IsFlagged)
      flagged = true;
    else
      flagged = false;
  }

  public PolylineMapAdapter(IGCPolyline p)
  {

    polyline = p;
    mapPolyline = new MapPolyline();

    // Segments are converted in index order, so the map polyline keeps the source's segment
    // sequence.
    for (int segmentIndex = 0; segmentIndex < this.polyline.SegmentCount; segmentIndex++)
    {
      IGCSegment mapSegment = this.polyline.GetSegment(segmentIndex);

      if (mapSegment.Type == SegmentType.Line)
      {
        MapLineSegment lineSegment = new MapLineSegment();

        lineSegment.Location1 = mapSegment.Point1.Location;
        lineSegment.Location2 = mapSegment.Point2.Location;

        this.mapPolyline.AddSegment(lineSegment);
      }
      else if (mapSegment.Type == SegmentType.Arc)
      {
        // Arcs also copy the radius point and the Left flag, so the map arc keeps the source's
        // curve geometry.
        IGCArcSegment arcSegment = mapSegment as IGCArcSegment;
        MapArcSegment mapArc = new MapArcSegment();

        mapArc.Location1 = arcSegment.Point1.Location;
        mapArc.Location2 = arcSegment.Point2.Location;
        mapArc.RadiusLocation = arcSegment.RadiusPoint;
        mapArc.Left = arcSegment.Left;
        this.mapPolyline.AddSegment(mapArc);
      }
      else
      {
        // Any segment type other than Line or Arc is drawn as a straight line between its two
        // endpoints.
        MapLineSegment lineSegment = new MapLineSegment();
        lineSegment.Location1 = mapSegment.Point1.Location;
        lineSegment.Location2= mapSegment.Point2.Location;
        this.mapPolyline.AddSegment(lineSegment);
      }
    }
    // Every adapter gets the same style: width 3 and red.
    this.mapPolyline.LineWidth = 3;
    this.mapPolyline.Color = Color.Red;
  }
}
