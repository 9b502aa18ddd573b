/*
 * Reads and writes survey points as delimited text lines of the form name, first coordinate,
 * second coordinate, description, an empty field, then elevation. The separator is the first
 * character of the current culture's list separator. LoadShapeObjects parses each row into a
 * control or stakeout point in the store and records the encoding and widest row width. New points
 * are either appended to the file one line at a time (AppendPoint) or queued between
 * StartWritingPoints and EndWritingPoints and then written over the whole file. The
 * OpenWOWorkflowArgs coordinate order decides which location axis goes in which column, on both
 * read and write.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;

using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Data.DataManagement.Search.Point;


namespace Brimeto.SCS900.Data.DataManagement
{
	public class CsvDocument : IGCShapeObjectDocument, IGCShapeCsvDocument
	{
		/// <summary>
		/// Sentinel that GetCoord returns for empty, unparsable or missing coordinates; it is far
		/// below MaxValidCoord, so the range check in LoadShapeObjectFromRow does not skip it.
		/// </summary>
		const double MissingCoord = -9.99e27;
		/// <summary>
		/// Rows with any coordinate at or above this value are skipped on load.
		/// </summary>
		const double MaxValidCoord = 9.99e15;

		public GCDocumentType DocumentType => GCDocumentType.CSV;
		// Function to check whether the file is read only or not
		public bool IsReadOnly() { return m_IsReadOnly; }
		public bool ReadOnly { get { return m_IsReadOnly; } set { m_IsReadOnly = value; } }
		/// <summary>
		/// Defaults to true until ReadOnly is set.
		/// </summary>
		public bool m_IsReadOnly = true;
		public string m_sFileName;


		/// <summary>
		/// Despite the name, LoadShapeObjectFromRow sets this to the largest field count seen in
		/// any row; zero means nothing was loaded, and the writers then fall back to 5 and UTF-8.
		/// </summary>
		int _mnHeaderLineCount;
		/// <summary>
		/// Taken from the reader after loading or from the temporary-file rewrite in DeletePoint;
		/// it is null until one of those runs or a writer substitutes UTF-8.
		/// </summary>
		System.Text.Encoding _mEncoding;
		/// <summary>
		/// Created by StartWritingPoints; WritePoint and EndWritingPoints throw
		/// NullReferenceException if it was never called.
		/// </summary>
		List<IGCPoint> _mPointsQueue;
		/// <summary>
		/// Chooses between ControlShapePoint/AddControlPoint and
		/// StakeoutShapePoint/AddStakeoutPoint in every create and load path.
		/// </summary>
		public bool m_IsControlFile = false;
		IDoubleFormatter _mNEZdoubleFormatter;
		IDoubleFormatter _mEstdoubleFormatter;
		IDoubleFormatter _mElevdoubleFormatter;

		public CsvDocument()
		{
			_mNEZdoubleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.NEZ);
			_mEstdoubleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.EST);
			_mElevdoubleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.ELEV);
		}

		~CsvDocument()
		{
		}

		#region IDocument Members

		public bool IsControlDocument()
		{
			return m_IsControlFile;
		}

		public IGCPoint AppendPoint(NLLocation loc, string name, string desc, IShapeObjectStore store)
		{
			IGCPoint point = null;

			// Zero means no rows were loaded, for example a new file, so the defaults used for
			// writing are set here.
			if (_mnHeaderLineCount == 0)
			{
				_mnHeaderLineCount = 5;
				_mEncoding = Encoding.UTF8;
			}

			// The point is added to the store before the file is written, so it stays in the store
			// even if writing throws.
			point = IsControlDocument() ? new ControlShapePoint(this, loc, name, desc) : (IGCPoint)new StakeoutShapePoint(this, loc, name, desc);
			if (IsControlDocument())
			{ store.AddControlPoint(point); }
			else
			{ store.AddStakeoutPoint(point); }

			CoordinateOrders coorOrder = (CoordinateOrders)OpenWOWorkflowArgs.CoordinateOrder.IntValue;

			char cCSVListSeperator = CultureInfo.CurrentCulture.TextInfo.ListSeparator[0];
			bool bAppendCRLFAtTheStart = false;
			// Reads the whole existing file only to see whether it ends in a newline; without
			// this, the new record would be joined to the last line.
			if (File.Exists(m_sFileName))
			{
				using (var s = new StreamReader(m_sFileName, _mEncoding, true))
				{	// read encoding from BOM

					string sAll = s.ReadToEnd();
					if (sAll.Length > 0)
					{
						if (!sAll.EndsWith("\n"))
							bAppendCRLFAtTheStart = true;
					}
				}
			}

			using (var sw = new StreamWriter(m_sFileName, true, _mEncoding))
			{
				if (bAppendCRLFAtTheStart)
				{
					sw.WriteLine();
				}

				// With NorthingEasting, loc.y goes in the first column and loc.x in the second;
				// otherwise the order is reversed. LoadShapeObjectFromRow undoes exactly this
				// mapping.
				double n, e, z;
				if (coorOrder == CoordinateOrders.NorthingEasting)
				{
					n = loc.y; e = loc.x;
				}
				else
				{
					e = loc.y; n = loc.x;
				}
				z = loc.z;

				StringBuilder sb = new StringBuilder(200);
				sb.Append(name);
				sb.Append(cCSVListSeperator);
				// The first column uses the NEZ formatter in NorthingEasting order and the EST
				// formatter otherwise, mirroring the formatter choice in LoadShapeObjectFromRow.
				sb.Append(CsvDoubleToString(n, coorOrder == CoordinateOrders.NorthingEasting ? _mNEZdoubleFormatter : _mEstdoubleFormatter));
				sb.Append(cCSVListSeperator);
				sb.Append(CsvDoubleToString(e, coorOrder == CoordinateOrders.NorthingEasting ? _mEstdoubleFormatter : _mNEZdoubleFormatter));

				sb.Append(cCSVListSeperator);
				sb.Append(desc);
				// Two separators leave the fifth field empty, so elevation sits at index 5, where
				// the loader reads it.
				sb.Append(cCSVListSeperator);
				sb.Append(cCSVListSeperator);

				sb.Append(CsvDoubleToString(z, _mElevdoubleFormatter));
				sw.WriteLine(sb);
			}

			return point;
		}

		public void StartWritingPoints()
		{
			_mPointsQueue = new List<IGCPoint>();
		}

		public void WritePoint(IGCPoint point)
		{
			_mPointsQueue.Add(point);
		}

		public IGCPoint WritePoint(NLLocation loc, string name, string desc, IShapeObjectStore store)
		{
			IGCPoint point = null;
			point = IsControlDocument() ? new ControlShapePoint(this, loc, name, desc) : (IGCPoint)new StakeoutShapePoint(this, loc, name, desc);
			if (IsControlDocument())
			{ store.AddControlPoint(point); }
			else
			{ store.AddStakeoutPoint(point); }

			// Only queued here; nothing reaches the file until EndWritingPoints(true).
			_mPointsQueue.Add(point);

			return point;
		}


		/// <summary>
		/// Rewrites the file from scratch with every queued point in queue order, so points not
		/// queued since StartWritingPoints are lost from the file. The queue is cleared even when
		/// bWriteToFile is false.
		/// </summary>
		public void EndWritingPoints(bool bWriteToFile)
		{
			if (_mnHeaderLineCount == 0)
			{
				_mnHeaderLineCount = 5;
				_mEncoding = Encoding.UTF8;
			}

			CoordinateOrders coorOrder = (CoordinateOrders)OpenWOWorkflowArgs.CoordinateOrder.IntValue;
			char cCSVListSeperator = CultureInfo.CurrentCulture.TextInfo.ListSeparator[0];

			if (bWriteToFile)
			{
				// Append is false, so any existing content is replaced.
				using (var sw = new StreamWriter(m_sFileName, false, _mEncoding))
				{
					foreach (IGCPoint point in _mPointsQueue)
					{
						NLLocation loc = point.Location;
						double n, e, z;

						string sName = (string)point[PointAttributes.Name];
						string sDesc = (string)point[PointAttributes.Description];
						if (coorOrder == CoordinateOrders.NorthingEasting)
						{
							n = loc.y; e = loc.x;
						}
						else
						{
							e = loc.y; n = loc.x;
						}
						z = loc.z;
						StringBuilder sb = new StringBuilder(200);
						sb.Append(sName);
						sb.Append(cCSVListSeperator);
						sb.Append(CsvDoubleToString(n, coorOrder == CoordinateOrders.NorthingEasting ? _mNEZdoubleFormatter : _mEstdoubleFormatter));
						sb.Append(cCSVListSeperator);
						sb.Append(CsvDoubleToString(e, coorOrder == CoordinateOrders.NorthingEasting ? _mEstdoubleFormatter : _mNEZdoubleFormatter));

						sb.Append(cCSVListSeperator);
						sb.Append(sDesc);
						sb.Append(cCSVListSeperator);
						sb.Append(cCSVListSeperator);

						sb.Append(CsvDoubleToString(z, _mElevdoubleFormatter));
						sw.WriteLine(sb);
					}
				}
			}

			_mPointsQueue.Clear();
		}

		/// <summary>
		/// Wraps a value in quotes when it contains the separator or a quote and doubles embedded
		/// quotes; for example a"b becomes "a""b".
		/// </summary>
		string CsvStringToString(string strInput, char separator)
		{
			bool hasSeperator = (strInput.IndexOf(separator) >= 0);
			bool hasQuote = (strInput.IndexOf('"') >= 0);

			if (!(hasSeperator || hasQuote))
				return strInput;

			if (hasQuote)
			{	// the special char : " ==> ""
				strInput = strInput.Replace("\"", "\"\"");
			}
			return string.Format("\"{0}\"", strInput);
		}

		string CsvDoubleToString(double val, IDoubleFormatter formatter)
		{
			// Missing values produce an empty field, which GetCoord reads back as MissingCoord.
			if (!NLConstants.IsMissingValue(val))
				return formatter.ToString(val, false, false).ToString();
			else
				return string.Empty;
		}


		public bool OpenDocument(string fileName, bool readOnly)
		{
			m_sFileName = fileName;
			return true;
		}
		public bool CloseDocument()
		{
			return true;
		}
		public object GetInternalObject()
		{
			return null;
		}

		public bool LoadShapeObjects(IShapeObjectStore store, Brimeto.SCS900.UI.IGCUIFactory uiFactory)
		{
			// A missing file counts as a successful, empty load.
			if (!File.Exists(m_sFileName))
				return true;

			_mnHeaderLineCount = 0;
			var sep = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator[0];
			CoordinateOrders coorOrder = (CoordinateOrders)OpenWOWorkflowArgs.CoordinateOrder.IntValue;
			// Rows are decoded with the active display language's encoding, and the encoding the
			// reader actually ended with is kept in _mEncoding for later writes.
			var encoding = GCDocumentManager.Instance.Application.LanguageController.ActiveDisplayLanguage.TextEncoding;

			using (CsvFileReader reader = new CsvFileReader(m_sFileName, sep, encoding))
			{
				CsvRow row = new CsvRow();
				while (reader.ReadRow(row))
				{
					// A false result means the user cancelled at an invalid-name prompt. Loading
					// stops there, but points already added to the store remain.
					if (!LoadShapeObjectFromRow(store, row, coorOrder, uiFactory))
						return false;
				}
				_mEncoding = reader.CurrentEncoding;
			}
			return true;
		}

		bool LoadShapeObjectFromRow(IShapeObjectStore store, CsvRow row, CoordinateOrders coorOrder, IGCUIFactory uiFactory)
		{
			// store row No. to count Header lines ( x,y,z )
			_mnHeaderLineCount = Math.Max(_mnHeaderLineCount, row.Count);

			// Rows with fewer than three fields are skipped silently but still count toward
			// _mnHeaderLineCount.
			if (row.Count < 3)
				return true;

			string   pointName = string.Empty;
			double x = MissingCoord, y = MissingCoord, z = MissingCoord;
			string sDesc = string.Empty;

			// Runs once and always ends at the break.
			while(true)	// dummy for 'GOTO' 
			{
				pointName = GetName(row[0]);
				// is valid point name ?
				if (!SCS900ShapeObjectDB.Instance.IsValidPointName(pointName, !m_IsControlFile))
				{
					// Without a UI factory, or once the ignore flag is set, an invalid name does
					// not stop the point from being loaded.
					if (uiFactory != null)
					{
						if (!OpenWOWorkflowArgs.IgnoreInvalidPtNameOnLoad.BoolValue)
						{
							NLSmartString nsText = SCS900Strings.Err_InvalidPointNameInFileFormat(NLSmartString.FromFixedText(pointName), NLSmartString.FromFixedText(Path.GetFileName(this.m_sFileName)));

							var result = uiFactory.ShowMessageBox(nsText, Brimeto.SCS900.UI.MessageBoxType.yesNoCancel);
							// "No" sets the workflow flag so later invalid names are not prompted
							// for, and this point still loads; "Yes" loads it too; any other
							// answer cancels the load.
							if (result == Brimeto.SCS900.UI.MessageBoxResultType.no)
							{
								WorkflowArgsQuickModifier mod;
								mod = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(typeof(OpenWOWorkflowArgs));
								mod.SetBoolValue(OpenWOWorkflowArgs.IgnoreInvalidPtNameOnLoad, true);
							}
							else if (result != Brimeto.SCS900.UI.MessageBoxResultType.yes)
							{	// cancel, do not load anything
								return false;
							}
						}
					}
				}

				y = GetCoord(row[1], coorOrder == CoordinateOrders.NorthingEasting ? _mNEZdoubleFormatter : _mEstdoubleFormatter);
				x = GetCoord(row[2], coorOrder == CoordinateOrders.NorthingEasting ? _mEstdoubleFormatter : _mNEZdoubleFormatter);
				// Description and elevation are optional: with fewer than 4 or 6 fields they stay
				// empty and MissingCoord.
				if (row.Count > 5)
					z = GetCoord(row[5], _mElevdoubleFormatter);
				if (row.Count > 3)
					sDesc = GetDescription(row[3]);
				if (coorOrder == CoordinateOrders.NorthingEasting)
				{	// NE
				}
				else
				{	// EN : swap X, Y 
					// Example in EastingNorthing order: a row P1,10,20 gives y=10 and x=20 before
					// the swap, and x=10, y=20 after it.
					double t = x;
					x = y;
					y = t;
				}
				break;
			}

			if (x >= MaxValidCoord || y >= MaxValidCoord || z >= MaxValidCoord)
				return true;	// skip invalid points, do not stop loading

			NLLocation loc = new NLLocation(x, y, z);
			// ControlShapePoint.IsValidPoint is also used for stakeout files; a rejected row is
			// skipped without stopping the load.
			if(!ControlShapePoint.IsValidPoint(pointName, loc, sDesc) )
				return true;

			if (m_IsControlFile)
			{
				ControlShapePoint pt = new ControlShapePoint(this, loc, pointName, sDesc);
				store.AddControlPoint(pt);
			}
			else
			{
				StakeoutShapePoint pt = new StakeoutShapePoint(this, loc, pointName, sDesc);
				store.AddStakeoutPoint(pt);
			}

			return true;
		}
		string GetName(string strName)
		{
			if (string.IsNullOrEmpty(strName))
				return strName;
			return strName.Trim();
		}

		double GetCoord(string strCoord, IDoubleFormatter formatter)
		{
			if (string.IsNullOrEmpty(strCoord))
				return MissingCoord;

			double d;
			try
			{
				d = formatter.FromString(strCoord);
				// -999 and the library's missing value are both turned into MissingCoord, the same
				// as empty or unparsable text.
				if (d == -999.000 || NLConstants.IsMissingValue(d))
					d = MissingCoord;
			}
			catch (FormatParseException)
			{
				d = MissingCoord;
			}
			return d;
		}

		string GetDescription(string strName)
		{
			if (string.IsNullOrEmpty(strName))
				return strName;
			return strName.Trim();
		}

		public IGCPoint CreatePoint(NLLocation location) { return null; }
		public bool DeletePoint(IGCPoint point) 
		{
			string strSiteName = SiteSettings.Instance.SiteName;
			string sBakPath = Path.Combine(AllSiteSettings.ProjectPath, strSiteName);
			// Working copy placed in the site folder under the project path; it receives the
			// retained lines and then replaces the original.
			string sBakFileName = Path.Combine(sBakPath, ".GC~");

			char cCSVListSeperator = CultureInfo.CurrentCulture.TextInfo.ListSeparator[0];

			if (!m_sFileName.EndsWith(".csv", StringComparison.InvariantCultureIgnoreCase))
			{
				var encoding = GCDocumentManager.Instance.Application.LanguageController.ActiveDisplayLanguage.TextEncoding;
				// The writer opens in append mode, so a leftover working copy is removed first.
				if (File.Exists(sBakFileName))
					File.Delete(sBakFileName);

				string sName;

				string line = string.Empty;
				using (StreamReader sr = new StreamReader(m_sFileName, encoding))
				{
					using (StreamWriter sw = new StreamWriter(sBakFileName, true, _mEncoding))
					{
						while ((line = sr.ReadLine()) != null)
						{
							// Lines without a separator are dropped from the rewritten file.
							int index = line.IndexOf(cCSVListSeperator);
							if (index < 0)
								continue;

							// The text before the first separator is compared exactly with
							// point.Name, without the trimming or quote handling used on load, so
							// every line that matches is removed.
							sName = line.Substring(0, index);
							if (sName == point.Name)
								continue;

							sw.WriteLine(line);
						}
						_mEncoding = sr.CurrentEncoding;
					}
				}

				// remove the original file
				if (File.Exists(sBakFileName) && File.Exists(m_sFileName))
				{
					// The original file is replaced only after both files exist, so the working
					// copy becomes the document file.
					File.Delete(m_sFileName);
					File.Move(sBakFileName, m_sFileName);
				}
			}
			return true;
		}

		/// <summary>
		/// The remaining editing members report failure with false or null, so points and polylines
		/// cannot be saved or created, nor attributes changed, through this document.
		/// </summary>
		public bool SavePoint(IGCPoint point) { return false; }
		public bool AddPolyline( IGCPolyline polyline ) { return false; }
		public bool SavePolyline( IGCPolyline polyline, bool bSaveHeaderOnly ) { return false; }
		public IGCPolyline CreatePolyline() { return null; }
		public IGCLineSegment CreateLineSegment( IGCPolyline polyline, IGCPoint pt1, IGCPoint pt2, bool bSaveToFile) { return null; }
		public bool DeletePolyline( IGCPolyline polyline ) { return false; }
		public bool SetAttributeValue( IGCShapeObject shapeObj,
			ShapeAttribute attribute,
			object attrObj ) { return false; }
		public IShapeAttributeMap CreateAttributeMap( IGCShapeObject shapeObj ) { return null; }
		public bool SetAttributeValues( IGCShapeObject shapeObj,
			IShapeAttributeMap attrMap ) { return false; }
		public bool RemoveAttribute( IGCShapeObject shapeObj,
			ShapeAttribute attribute ) { return false; }

		#endregion
	}
}
