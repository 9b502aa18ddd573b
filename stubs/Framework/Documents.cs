// Stand-ins for the host's design documents and servers: the VCL design server and its documents
// (Brimeto.SCS900.Data.VclData), the road (PRO) documents (Brimeto.SCS900.Data.ProData) and the VCL
// traverse project. These engines are not rebuilt: a document holds no road alignment or utility
// design, the server starts and closes, and a traverse import reports no adjustment.
using System;
using System.Collections.Generic;
using System.IO;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Framework.Application;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Framework.Data
{
	public enum TraverseAdjustType
	{
		None, Compass, Transit
	}

	public enum TraverseErrorDistributionMethod
	{
		None, EqualProportins, ProportionalToDistance
	}

	public class TraverseAdjustmentSettings
	{
	}

	public class TraverseSiteSettings
	{
		public SurveyUnits SurveyUnits { get; set; }
		public AngleUnits AngleUnits { get; set; }
		public AzimuthFormats AzimuthFormats { get; set; }
		public double ScaleFactor { get; set; }
		public GridCoordinate GridCoordinate { get; set; }
	}

	public static class VclTraverseSettings
	{
		public static AzimuthFormats AzimuthFormats { get; set; }
		public static double ScaleFactor { get; set; }
		public static GridCoordinate GridCoordinate { get; set; }
	}

	/// <summary>The adjustment of a traverse, as the VCL traverse project reports it.</summary>
	public class TraverseReport
	{
	}

	public class TraverseReport_Formatted
	{
		public class HeaderSection
		{
			public DateTime AdjustmentDate;
			public TraverseAdjustType AdjustmentType;
			public TraverseErrorDistributionMethod AngularDistribution;
			public TraverseErrorDistributionMethod VerticalDistribution;
			public string[] Stations = new string[0];
		}

		public class BeforeAdjustmentSection
		{
			public NLSmartString AngularMisclosureBefore, EastingMisclosureBefore, NorthingMisclosureBefore, VerticalMisclosureBefore, HorizontalMisclosureBefore, TraverseLength, HorizontalPrecisionBefore;
		}

		public class AfterAngularAdjustmentSection
		{
			public NLSmartString AngularMisclosureMid, EastingMisclosureMid, NorthingMisclosureMid, VerticalMisclosureMid, HorizontalMisclosureMid, HorizontalPrecisionMid, VerticalPrecisionMid;
		}

		public class AfterDistanceAdjustmentSection
		{
			public NLSmartString EastingMisclosureFinal, NorthingMisclosureFinal, VerticalMisclosureFinal;
		}

		public HeaderSection Header = new HeaderSection();
		public BeforeAdjustmentSection BeforeAdjustment = new BeforeAdjustmentSection();
		public AfterAngularAdjustmentSection AfterAngularAdjustment = new AfterAngularAdjustmentSection();
		public AfterDistanceAdjustmentSection AfterDistanceAdjustment = new AfterDistanceAdjustmentSection();
		public List<StationReport_Formatted> StationReports = new List<StationReport_Formatted>();
	}

	public class StationReport_Formatted
	{
		public object m_ReducedHDReport, m_HAdjustment, m_ReducedVDReport, m_VAdjustment;
	}
}

namespace Brimeto.SCS900.Data.VclData
{
	/// <summary>
	/// Names of the folders of a site and of the VCL design files in a design folder. The module opens a
	/// work order and a design in folders whose names it hides (empty here), so the site's work orders
	/// and designs are folders of the site itself.
	/// </summary>
	public static class DmStringUtils
	{
		public const string WorkorderFolderName = "";
		public const string DesignFolderName = "";
		public const string VclDcExtension = ".dc";
		public const string VclDcExtensionAlign = ".align.dc";
	}

	public interface IVCLTraverseProject
	{
		void ImportDCForTraverse(string dcFileName, TraverseAdjustmentSettings settings, out TraverseReport report);
	}

	/// <summary>The VCL design server: started, asked for a traverse project, closed.</summary>
	public class VCLServer
	{
		private class TraverseProject : IVCLTraverseProject
		{
			public void ImportDCForTraverse(string dcFileName, TraverseAdjustmentSettings settings, out TraverseReport report)
			{
				if (!File.Exists(dcFileName))
					throw new FileNotFoundException(dcFileName);
				report = new TraverseReport();
			}
		}

		public bool NotInitialized { get; private set; } = true;

		public bool Initialize(IApplicationLogger logger)
		{
			NotInitialized = false;
			return true;
		}

		public IVCLTraverseProject AddTraverseProject()
		{
			return new TraverseProject();
		}

		public void Close(IVCLTraverseProject project)
		{
		}

		public void CloseAll()
		{
		}
	}

	/// <summary>A VCL design (road or utility) on the VCL server.</summary>
	public class VclDocument : IGCDocument
	{
		public const string VclFileExtension = ".vcl";

		public VclDocument(VCLServer server)
		{
		}

		public GCDocumentType DocumentType { get { return GCDocumentType.VCL; } }

		public bool OpenDocument(string fileName, bool readOnly)
		{
			return File.Exists(fileName);
		}

		public bool CloseDocument()
		{
			return true;
		}

		public object GetInternalObject()
		{
			return this;
		}

		public IGCAlignment GetRoadAlignmentFromLine(IGCPolyline polyline)
		{
			return null;
		}

		public IGCAlignment SetActiveRoadAlignment(IGCPolyline polyline, bool showCrossSections)
		{
			return null;
		}

		public IGCAlignment GetActiveRoadAlignment()
		{
			return null;
		}

		public IEnumerable<IGCInspectionDesignCriterion> GetInpsectionCollection(string collectionName, IGCUtilityLinePolyline line)
		{
			return new IGCInspectionDesignCriterion[0];
		}

		public IEnumerable<SupportedUtilityNodeType> GetNodeTypes()
		{
			return new SupportedUtilityNodeType[0];
		}

		public bool IsRoad()
		{
			return false;
		}

		/// <summary>The design's surface triangles: the stand-in's documents hold none.</summary>
		public int GetTriangleCount()
		{
			return 0;
		}

		/// <summary>The design's surface vertices: none.</summary>
		public int GetVertexCount()
		{
			return 0;
		}

		public void GetTriangleVertexes(int index, out NLLocation vertex1, out NLLocation vertex2, out NLLocation vertex3, out int edge1, out int edge2, out int edge3)
		{
			throw new ArgumentOutOfRangeException("index");
		}

		public void GetTriangleAdjacent(int index, out int adjacent1, out int adjacent2, out int adjacent3)
		{
			throw new ArgumentOutOfRangeException("index");
		}

		public bool GetMinMaxElev(ref double dMinElev, ref double dMaxElev)
		{
			return false;
		}

		public bool GetGradeFromSurface(NLLocation location, out double grade)
		{
			grade = NLConstants.MissingDoubleValue;
			return false;
		}

		/// <summary>The line where two planes (each through three points) meet: the engine is not rebuilt, so none is found.</summary>
		public static bool GetPlaneIntersectionLine(NLLocation plane1Point1, NLLocation plane1Point2, NLLocation plane1Point3, NLLocation plane2Point1, NLLocation plane2Point2, NLLocation plane2Point3, ref NLLocation linePoint1, ref NLLocation linePoint2)
		{
			return false;
		}
	}
}

namespace Brimeto.SCS900.Data.ProData
{
	/// <summary>The road engine's start and end.</summary>
	public static class P3EngVcAPI
	{
		public static void Init()
		{
		}

		public static void Destroy()
		{
		}
	}

	/// <summary>A road (PRO) design.</summary>
	public class ProDocument : IGCDocument, IGCShapeRoadDocument
	{
		public const string ProFileExtension = ".prx";

		public ProDocument(IApplication application)
		{
		}

		public GCDocumentType DocumentType { get { return GCDocumentType.PRO; } }

		/// <summary>The road engine is not rebuilt: a road holds no surface of its own, in no other unit.</summary>
		public bool CheckTMUnitToSiteUnit(SurveyUnits surveyUnit)
		{
			return true;
		}

		/// <summary>The road engine is not rebuilt: no context (-1, as with no road).</summary>
		public int ContextId
		{
			get { return -1; }
		}

		public bool OpenDocument(string fileName, bool readOnly)
		{
			return File.Exists(fileName);
		}

		public bool CloseDocument()
		{
			return true;
		}

		public object GetInternalObject()
		{
			return this;
		}

		public IGCAlignment GetRoadAlignmentFromLine(IGCPolyline polyline)
		{
			return null;
		}

		public IGCAlignment SetActiveRoadAlignment(IGCPolyline polyline, bool showCrossSections, Action eventProcessor = null)
		{
			return null;
		}

		public IGCAlignment GetActiveRoadAlignment()
		{
			return null;
		}

		/// <summary>The road engine is not rebuilt: no grade is found.</summary>
		public bool GetGradeFromSurface(NLLocation location, double dOffset, SurfaceOffsetType offsetType, out double grade)
		{
			grade = NLConstants.MissingDoubleValue;
			return false;
		}
	}
}
