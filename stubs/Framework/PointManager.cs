// Stand-in for the host's point manager (Brimeto.SCS900.Framework.Data): the interface of the data
// source that the module hands the host's point-manager screen, and the point kinds, columns, sort
// orders and edits that the screen hands back. The screen itself is not rebuilt.
using System.Collections.Generic;

namespace Brimeto.SCS900.Framework.Data
{
	/// <summary>
	/// Kinds of point, as filter flags: control points, the design's stakeout points, and the job's
	/// points (measured in the field book, computed, or other), which the measured points take in.
	/// </summary>
	[System.Flags]
	public enum PointTypeFilter
	{
		ControlPoints = 1,
		StakeoutPoints = 2,
		FieldbookPoints = 4,
		CoordinateGeometry = 8,
		Design = 16,
		MeasurePoints = FieldbookPoints | CoordinateGeometry | Design,
		StakedOutPoints = 32,
		All = ControlPoints | StakeoutPoints | MeasurePoints | StakedOutPoints
	}

	/// <summary>The edited columns of the point list.</summary>
	public enum ColumnType
	{
		PointName,
		PointCode,
		Easting,
		Northing,
		Elevation,
		AntTargetHeight
	}

	public enum GCSortOrders
	{
		Ascending,
		Descending
	}

	/// <summary>A row of the point list.</summary>
	public interface IPointItem
	{
		IGCPoint pointRecord { get; }
		string PointCode { get; }
		double AntTargetHeight { get; }
	}

	/// <summary>A row as the screen edited it: the new values by column.</summary>
	public class EditedPoint
	{
		public IPointItem originalPoint;
		public Dictionary<ColumnType, object> changedFields = new Dictionary<ColumnType, object>();
	}

	/// <summary>The point list's data source.</summary>
	public interface IPointManager
	{
		bool SetFilter(PointTypeFilter filter);
		void UpdateSortedPointList();
		void Init();
		IPointItem GetCurrentPoint();
		bool SavePoint(EditedPoint point);
	}
}
