/*
 * Builds one section of a task log as an ordered list of caption and value text records, turning
 * numbers, dates, coordinates and nested report items into formatted text. Each typed Add method
 * formats its input with a formatter taken from the owning logger and ends in AddText, which
 * appends a record, so entries keep the order of the calls. The constructor first stamps the
 * current date and time, so those two records come before anything a caller adds. Save and Cancel
 * pass the whole section to the logger's SaveSection or CancelSection and return that result.
 */
using Brimeto.SCS900.Framework.Data;
using System;
using Brimeto.SCS900.Framework.Converter;
using System.Collections.Generic;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
	public class GCTaskSection : IGCTaskSection
	{
		private GCTaskLogger m_GCTaskLogger;

		/// <summary>
		/// Records are kept in call order; nothing in this class removes or reorders them.
		/// </summary>
		private List<TaskSectionRecord> m_colSectionLines;

		private LoggerFlags m_enfSectionFlags;

		private NLSmartString m_smstrRevisedSectionName;

		/// <summary>
		/// AddNEZ reads this on every call, so changing it after construction affects only
		/// coordinates added later.
		/// </summary>
		private CoordinateOrders m_enCoordinateOrder;

		internal GCTaskLogger Logger
		{
			get
			{
				return m_GCTaskLogger;
			}
			set
			{
				m_GCTaskLogger = value;
			}
		}

		internal List<TaskSectionRecord> Entries
		{
			get
			{
				return m_colSectionLines;
			}
			private set
			{
				m_colSectionLines = value;
			}
		}

		public LoggerFlags Flags
		{
			get
			{
				return m_enfSectionFlags;
			}
			private set
			{
				m_enfSectionFlags = value;
			}
		}

		public NLSmartString SectionName
		{
			get
			{
				return m_smstrRevisedSectionName;
			}
			private set
			{
				m_smstrRevisedSectionName = value;
			}
		}

		public CoordinateOrders CoordinateOrder
		{
			get
			{
				return m_enCoordinateOrder;
			}
			set
			{
				m_enCoordinateOrder = value;
			}
		}

		internal GCTaskSection(GCTaskLogger gcTaskLogger, NLSmartString revisedSectionName, LoggerFlags enfSectionFlags)
		{
			m_GCTaskLogger = gcTaskLogger;
			Flags = enfSectionFlags;
			SectionName = revisedSectionName;
			m_colSectionLines = new List<TaskSectionRecord>(20);
			// The starting order is read once, as the integer value of the workflow setting cast
			// to the enum.
			CoordinateOrder = (CoordinateOrders)OpenWOWorkflowArgs.CoordinateOrder.IntValue;
			// A single DateTime.Now reading feeds both entries, so date and time describe the same
			// instant even across midnight.
			DateTime now = DateTime.Now;
			AddDate(SCS900Strings.Lbl_Date, now);
			AddTime(SCS900Strings.Lbl_Time, now);
		}

		public bool Save()
		{
			return Logger.SaveSection(this);
		}

		public bool Cancel()
		{
			return Logger.CancelSection(this);
		}

		/// <summary>A section keeps nothing open: it is written when it is saved.</summary>
		public void Dispose()
		{
		}

		public void AddText(NLSmartString caption, NLSmartString value)
		{
			Entries.Add(new TaskSectionRecord(caption, value));
		}

		public void AddText(NLSmartString caption, NLSmartString value1, NLSmartString value2)
		{
			Entries.Add(new TaskSectionRecord(caption, value1, value2));
		}

		public void AddStation(NLSmartString caption, IGCAlignment alignment, double dStation)
		{
			AddText(caption, Logger.TotalDoubleFormatter.ToString(dStation, false, true));
		}

		public void AddSingleDistance(NLSmartString caption, double distance, bool bIsHorzDistance)
		{
			IDoubleFormatter doubleFormatter = (bIsHorzDistance ? Logger.CountDoubleFormatter : Logger.WeightDoubleFormatter);
			// A missing value gets the no-distance label instead of a formatted number, so the
			// missing sentinel never appears as digits.
			if (NLConstants.IsMissingValue(distance))
			{
				AddText(caption, SCS900Strings.Value_NoDistance_Parens);
			}
			else
			{
				AddText(caption, doubleFormatter.ToString(distance, false, true));
			}
		}

		public void AddDoubleDistance(NLSmartString caption, double distance1, double distance2, bool bIsHorzDistance)
		{
			IDoubleFormatter doubleFormatter = (bIsHorzDistance ? Logger.CountDoubleFormatter : Logger.WeightDoubleFormatter);
			// Each distance is checked on its own. For example, missing and 2.5 give the
			// no-distance label and the formatted 2.5 in one record.
			NLSmartString value = ((!NLConstants.IsMissingValue(distance1)) ? doubleFormatter.ToString(distance1, false, true) : SCS900Strings.Value_NoDistance_Parens);
			NLSmartString value2 = ((!NLConstants.IsMissingValue(distance2)) ? doubleFormatter.ToString(distance2, false, true) : SCS900Strings.Value_NoDistance_Parens);
			AddText(caption, value, value2);
		}

		public void AddDouble(NLSmartString caption, double value, int iPrecision)
		{
			AddText(caption, Logger.WorkOrderDoubleFormatter.ToString(value, false, false));
		}

		public void AddUInt32(NLSmartString caption, uint value)
		{
			AddText(caption, NLSmartString.From(value));
		}

		public void AddTime(NLSmartString caption, DateTime time)
		{
			AddText(caption, Logger.TimeFormatter.ToString(time));
		}

		public void AddDate(NLSmartString caption, DateTime date)
		{
			AddText(caption, Logger.DateFormatter.ToString(date));
		}

		public void AddLLH(NLGeodeticLocation loc)
		{
			AddText(SCS900Strings.Lbl_Latitude, Logger.SpeedDoubleFormatter.ToString(loc.m_dLatitude, false, true));
			AddText(SCS900Strings.Lbl_Longitude, Logger.DistanceDoubleFormatter.ToString(loc.m_dLongitude, false, true));
			AddText(SCS900Strings.Lbl_Height, Logger.RateDoubleFormatter.ToString(loc.m_dHeight, false, true));
		}

		public void AddNEZ(NLLocation loc)
		{
			AddNEZ(null, loc);
		}

		public void AddNEZ(NLSmartString prefix, NLLocation loc)
		{
			// With no prefix, the plain easting, northing and elevation labels are used; with a
			// prefix, each caption joins it to X, Y or Z through the suffix format.
			NLSmartString caption = ((prefix == null) ? SCS900Strings.Lbl_Easting : SCS900Strings.Lbl_LabelWithNEZSuffixFormat(prefix, SCS900Strings.Lbl_X));
			NLSmartString caption2 = ((prefix == null) ? SCS900Strings.Lbl_Northing : SCS900Strings.Lbl_LabelWithNEZSuffixFormat(prefix, SCS900Strings.Lbl_Y));
			NLSmartString caption3 = ((prefix != null) ? SCS900Strings.Lbl_LabelWithNEZSuffixFormat(prefix, SCS900Strings.Lbl_Z) : SCS900Strings.Lbl_Elevation);
			// NEZ order writes northing before easting, and any other order writes easting first.
			// The third coordinate always comes last and uses the vertical formatter.
			if (CoordinateOrder == CoordinateOrders.NEZ)
			{
				AddSingleDistance(caption2, loc.y, bIsHorzDistance: true);
				AddSingleDistance(caption, loc.x, bIsHorzDistance: true);
			}
			else
			{
				AddSingleDistance(caption, loc.x, bIsHorzDistance: true);
				AddSingleDistance(caption2, loc.y, bIsHorzDistance: true);
			}
			AddSingleDistance(caption3, loc.z, bIsHorzDistance: false);
		}

		public void AddReportGroupItem(ReportGroupItem reportGroupItem)
		{
			// A null group adds nothing.
			if (reportGroupItem == null)
			{
				return;
			}
			// The group's own name and value come first, then its children in order. A nested
			// group recurses and writes its own header as a top-level line, so the tree is
			// flattened depth first.
			AddReportGroupItemToSectionAsText(reportGroupItem, isHighestLevelItem: true);
			foreach (ReportItem reportItem2 in reportGroupItem.GetReportItems())
			{
				if (reportItem2 is ReportGroupItem reportGroupItem2)
				{
					AddReportGroupItem(reportGroupItem2);
				}
				else
				{
					AddReportGroupItemToSectionAsText(reportItem2, isHighestLevelItem: false);
				}
			}
		}

		private void AddReportGroupItemToSectionAsText(ReportItem reportItem, bool isHighestLevelItem)
		{
			// Items with neither name nor value are skipped entirely, and a missing name becomes
			// an empty caption.
			if (reportItem == null || (reportItem.Name == null && reportItem.Value == null))
			{
				return;
			}
			NLSmartString caption = ((reportItem.Name == null) ? NLSmartString.Empty : reportItem.Name);
			// A group header with no value shows empty text. A child with a null or empty value
			// shows the missing-value marker instead, so blank children stay visible as missing.
			if (isHighestLevelItem)
			{
				AddText(caption, (reportItem.Value != null) ? reportItem.Value : NLSmartString.Empty);
			}
			else
			{
				AddText(caption, (NLSmartString)((reportItem.Value == null || reportItem.Value.IsEmpty()) ? NLConstants.NL_MISSING_SMARTSTRING : reportItem.Value));
			}
		}
	}
}
