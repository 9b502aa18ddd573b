// Stand-in for the host's Brimeto.Notelib smart strings: a smart string here is plain text.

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

		public static bool IsNullOrEmpty(NLSmartString value)
		{
			return value == null || value.IsEmpty();
		}

		public bool IsEmpty()
		{
			return m_Text.Length == 0;
		}

		public NLSmartString ToSmartString()
		{
			return this;
		}

		public override string ToString()
		{
			return m_Text;
		}

		public static implicit operator NLSmartString(string text)
		{
			return FromFixedText(text);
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

		protected abstract NLSmartString GetName(T value);

		public NLSmartString ToSmartString()
		{
			return GetName(Value);
		}

		public override string ToString()
		{
			return ToSmartString().ToString();
		}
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
