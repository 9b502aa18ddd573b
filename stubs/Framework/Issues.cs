// Stand-in for what the host's job database keeps of a check-report issue: the attribute values of a
// feature code (a note, a photo: the file's name in the work order's media folder), and the point
// record that a point saved with an issue carries (the issue's code, note and photos, the id the fleet
// service knows it by, and whether it was sent), kept in the job file with the point.
using System;
using System.Collections.Generic;
using Brimeto.SCS900.Data.JobData;

namespace Brimeto.SCS900.Data.JobData
{
	/// <summary>A feature code's attribute with the value the user gave it.</summary>
	public abstract class FXLAttribute
	{
		public enum AttributeType
		{
			STRING, PHOTO, DOUBLE, INTEGER, FILE, LIST, DATE, TIME,
			ATTRIBUTE_STRING = STRING, ATTRIBUTE_PHOTO = PHOTO, ATTRIBUTE_DOUBLE = DOUBLE, ATTRIBUTE_INTEGER = INTEGER,
			ATTRIBUTE_FILE = FILE, ATTRIBUTE_LIST = LIST, ATTRIBUTE_DATE = DATE, ATTRIBUTE_TIME = TIME
		}

		public abstract AttributeType Type();

		/// <summary>The attribute's name in the feature library.</summary>
		public string m_sName = string.Empty;

		/// <summary>True when the user gave the attribute no value.</summary>
		public virtual bool IsUserValueEmpty()
		{
			return false;
		}

		public bool IsUserValueAvailable()
		{
			return !IsUserValueEmpty();
		}
	}

	/// <summary>An attribute of another kind than text or photo: its value as the user gave it (a number is kept with its precision).</summary>
	public class FXLValueAttribute<TValue> : FXLAttribute
	{
		private readonly AttributeType m_Type;
		private readonly TValue m_Value;
		private readonly bool m_Given;

		public FXLValueAttribute(AttributeType type, TValue value, bool given)
		{
			m_Type = type;
			m_Value = value;
			m_Given = given;
		}

		public override AttributeType Type()
		{
			return m_Type;
		}

		public override bool IsUserValueEmpty()
		{
			return !m_Given;
		}

		public TValue GetUserValue()
		{
			return m_Value;
		}

		/// <summary>The value as text (a date's or time's).</summary>
		public string GetUserTextValue()
		{
			return Convert.ToString(m_Value, System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	public class FXLDoubleAttribute : FXLValueAttribute<double>
	{
		public int m_nPrecision;

		public FXLDoubleAttribute(double value, bool given, int precision) : base(AttributeType.DOUBLE, value, given)
		{
			m_nPrecision = precision;
		}
	}

	public class FXLIntegerAttribute : FXLValueAttribute<int>
	{
		public FXLIntegerAttribute(int value, bool given) : base(AttributeType.INTEGER, value, given)
		{
		}
	}

	public class FXLFileAttribute : FXLValueAttribute<string>
	{
		public FXLFileAttribute(string value) : base(AttributeType.FILE, value, !string.IsNullOrEmpty(value))
		{
		}
	}

	/// <summary>A choice of a list: its text and its number in the list.</summary>
	public class FXLListAttribute : FXLValueAttribute<string>
	{
		private readonly int m_Item;

		public FXLListAttribute(string value, int item) : base(AttributeType.LIST, value, !string.IsNullOrEmpty(value))
		{
			m_Item = item;
		}

		public int GetUserItemValue()
		{
			return m_Item;
		}
	}

	public class FXLDateAttribute : FXLValueAttribute<string>
	{
		public FXLDateAttribute(string value) : base(AttributeType.DATE, value, !string.IsNullOrEmpty(value))
		{
		}
	}

	public class FXLTimeAttribute : FXLValueAttribute<string>
	{
		public FXLTimeAttribute(string value) : base(AttributeType.TIME, value, !string.IsNullOrEmpty(value))
		{
		}
	}

	/// <summary>A text attribute.</summary>
	public class FXLStringAttribute : FXLAttribute
	{
		private readonly string m_Value;

		public FXLStringAttribute(string value)
		{
			m_Value = value;
		}

		public override AttributeType Type()
		{
			return AttributeType.STRING;
		}

		public string GetUserValue()
		{
			return m_Value;
		}

		public override bool IsUserValueEmpty()
		{
			return string.IsNullOrEmpty(m_Value);
		}
	}

	/// <summary>A photo attribute: the photo's file name in the work order's media folder.</summary>
	public class FXLPhotoAttribute : FXLAttribute
	{
		private readonly string m_FileName;

		public FXLPhotoAttribute(string fileName)
		{
			m_FileName = fileName;
		}

		public override AttributeType Type()
		{
			return AttributeType.PHOTO;
		}

		public string GetUserValue()
		{
			return m_FileName;
		}

		public override bool IsUserValueEmpty()
		{
			return string.IsNullOrEmpty(m_FileName);
		}
	}

	/// <summary>
	/// The check-report issue of a point record: the issue's feature code and its attributes' values (its
	/// notes, the file names of its photos), when it was made, the id the fleet service finds it by, and
	/// whether it was sent.
	/// </summary>
	public class JOB_ISSUE_REPORT
	{
		public string wzCode;
		public string[] wzNotes;
		public string[] wzPhotos;
		public DateTime created;
		public Guid syncId;
		public bool bSent;

		public JOB_ISSUE_REPORT()
		{
		}

		/// <summary>The issue of the feature code that a point is saved with, made now under a new id.</summary>
		public JOB_ISSUE_REPORT(FxlCodeAttribute code)
		{
			List<string> notes = new List<string>(), photos = new List<string>();
			for (int index = 0; index < code.GetAttributeCount(); index++)
			{
				FXLAttribute attribute;
				if (!code.GetAttribute(index, out attribute))
					continue;
				if (attribute.Type() == FXLAttribute.AttributeType.STRING)
					notes.Add(((FXLStringAttribute)attribute).GetUserValue());
				else if (attribute.Type() == FXLAttribute.AttributeType.PHOTO)
					photos.Add(((FXLPhotoAttribute)attribute).GetUserValue());
			}
			wzCode = code.GetCodeName();
			wzNotes = notes.ToArray();
			wzPhotos = photos.ToArray();
			created = DateTime.Now;
			syncId = Guid.NewGuid();
		}
	}
}

namespace Brimeto.SCS900.Framework.Data
{
	public static partial class PointAttributes
	{
		/// <summary>The check-report issue the point was saved with (JOB_ISSUE_REPORT).</summary>
		public static readonly ShapeAttribute IssueReport = new ShapeAttribute("IssueReport", typeof(JOB_ISSUE_REPORT));
	}
}
