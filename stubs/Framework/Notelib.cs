// Stand-in for the host's Brimeto.Notelib smart strings: a smart string here is plain text.
using System;

namespace Brimeto.Notelib
{
	public interface INLFormattableSmartString
	{
		NLSmartString ToSmartString();
	}

	public class NLSmartString : INLFormattableSmartString
	{
		private readonly string m_Text;

		protected NLSmartString(string text)
		{
			m_Text = text ?? string.Empty;
		}

		public static NLFixedTextSmartString Empty
		{
			get { return new NLFixedTextSmartString(string.Empty); }
		}

		public static NLFixedTextSmartString FromFixedText(string text)
		{
			return new NLFixedTextSmartString(text);
		}

		/// <summary>The format's text with the arguments put in.</summary>
		public static NLFixedTextSmartString FromFixedText(string format, params object[] args)
		{
			return new NLFixedTextSmartString(string.Format(format, args));
		}

		public static NLFixedTextSmartString From(object value)
		{
			return new NLFixedTextSmartString(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
		}

		public static bool IsNullOrEmpty(NLSmartString value)
		{
			return value == null || value.IsEmpty();
		}

		public static bool HasText(NLSmartString value)
		{
			return !IsNullOrEmpty(value);
		}

		public bool IsEmpty()
		{
			return m_Text.Length == 0;
		}

		public NLSmartString ToSmartString()
		{
			return this;
		}

		public NLFixedTextSmartString ConvertFixedText()
		{
			return new NLFixedTextSmartString(m_Text);
		}

		/// <summary>The text in the program's first language (the stand-in has one).</summary>
		public string ToUSEnglish()
		{
			return m_Text;
		}

		public override string ToString()
		{
			return m_Text;
		}

		public static implicit operator NLSmartString(string text)
		{
			return FromFixedText(text);
		}

		/// <summary>Smart strings are equal when their texts are.</summary>
		public static bool operator ==(NLSmartString a, NLSmartString b)
		{
			return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
		}

		public static bool operator !=(NLSmartString a, NLSmartString b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			NLSmartString other = obj as NLSmartString;
			return !ReferenceEquals(other, null) && other.m_Text == m_Text;
		}

		public override int GetHashCode()
		{
			return m_Text.GetHashCode();
		}

		/// <summary>The text; empty for none.</summary>
		public static string SafeToString(NLSmartString value)
		{
			return ReferenceEquals(value, null) ? string.Empty : value.ToString();
		}
	}

	/// <summary>An error whose message is a smart string.</summary>
	public class NLSmartStringException : Exception
	{
		public NLSmartStringException(NLSmartString message) : base(message.ToString())
		{
			SmartMessage = message;
		}

		public NLSmartString SmartMessage { get; private set; }
	}

	/// <summary>Texts of the string resources by key, in one culture.</summary>
	public static class NLResourceSmartString
	{
		public static string ResourceCulture
		{
			get { return "en-US"; }
		}

		/// <summary>A resource's text is its key.</summary>
		public static string GetString(string key, string culture)
		{
			return key;
		}
	}

	public class NLFixedTextSmartString : NLSmartString
	{
		public NLFixedTextSmartString(string text) : base(text)
		{
		}

		public static NLFixedTextSmartString ConvertFixedText(string text)
		{
			return new NLFixedTextSmartString(text);
		}
	}

	/// <summary>
	/// Shows an enum (or other) value through the name that the subclass gives it.
	/// </summary>
	public abstract class NLEnumFormatWrapper<T> : INLFormattableSmartString
	{
		protected NLEnumFormatWrapper(T value)
		{
			Value = value;
		}

		public T Value { get; private set; }

		public NLSmartString Name
		{
			get { return GetName(Value); }
		}

		protected abstract NLSmartString GetName(T value);

		public NLSmartString ToSmartString()
		{
			return GetName(Value);
		}

		public override string ToString()
		{
			return ToSmartString().ToString();
		}

		/// <summary>Wrappers are equal when their values are.</summary>
		public override bool Equals(object obj)
		{
			NLEnumFormatWrapper<T> other = obj as NLEnumFormatWrapper<T>;
			return other != null && System.Collections.Generic.EqualityComparer<T>.Default.Equals(other.Value, Value);
		}

		public override int GetHashCode()
		{
			return Value == null ? 0 : Value.GetHashCode();
		}
	}
}

namespace Brimeto.Notelib
{
	/// <summary>
	/// Heights of the slope-measured target: the stand-in has no such target to measure with (its
	/// target types hold none), so these are not supported.
	/// </summary>
	public static class NLHelper
	{
		public static double GetMinSlopeHeight()
		{
			throw new NotSupportedException();
		}

		public static double ConvertVerticalToSlopeHeight(double height)
		{
			throw new NotSupportedException();
		}

		public static double ConvertSlopeToVerticalHeight(double height)
		{
			throw new NotSupportedException();
		}

		/// <summary>The characters of the name that a file name may not hold; empty when there are none.</summary>
		public static string GetInvalidFileNameChars(string name)
		{
			char[] invalid = System.IO.Path.GetInvalidFileNameChars();
			System.Text.StringBuilder found = new System.Text.StringBuilder();
			foreach (char c in name)
				if (Array.IndexOf(invalid, c) >= 0 && found.ToString().IndexOf(c) < 0)
					found.Append(c);
			return found.ToString();
		}
	}

	public static partial class NLHelpers
	{
		/// <summary>The folders in a folder; none when it does not exist.</summary>
		public static string[] GetDirectories(string path)
		{
			return System.IO.Directory.Exists(path) ? System.IO.Directory.GetDirectories(path) : new string[0];
		}

		/// <summary>The folder of the program's assemblies, ending in a separator (callers append names to it).</summary>
		public static string GetExecutableFolder()
		{
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			return folder.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? folder : folder + System.IO.Path.DirectorySeparatorChar;
		}
	}

	public static class NLString
	{
		public const string Empty = "";
	}
}

namespace Brimeto.Notelib.Graphics
{
	public enum CheckBoxState
	{
		CheckBoxUnchecked,
		CheckBoxChecked
	}
}

namespace Brimeto.Notelib
{
	/// <summary>A bitmap resource, as the host's dialogs show it.</summary>
	public class NLSmartBitmap : IDisposable
	{
		private readonly System.Drawing.Bitmap m_Bitmap;

		public NLSmartBitmap(System.Drawing.Bitmap bitmap)
		{
			m_Bitmap = bitmap;
		}

		public static implicit operator NLSmartBitmap(System.Drawing.Bitmap bitmap)
		{
			return new NLSmartBitmap(bitmap);
		}

		public void AddToImageList(System.Windows.Forms.ImageList imageList)
		{
			imageList.Images.Add(m_Bitmap);
		}

		public void Dispose()
		{
			m_Bitmap.Dispose();
		}
	}
}

namespace Brimeto.Notelib
{
	/// <summary>Plain values as smart strings (their text).</summary>
	public static class NLSmartStringExtensions
	{
		public static NLSmartString ToSmartString(this string text)
		{
			return NLSmartString.FromFixedText(text);
		}

		public static NLSmartString ToSmartString(this int value)
		{
			return NLSmartString.From(value);
		}
	}
}
