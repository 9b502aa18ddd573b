/*
 * Wraps a bool so it displays as localized Yes or No text.
 */
using Brimeto.Notelib;
using Brimeto.SCS900.Resources;

internal class YesNoNameFormatter : NLEnumFormatWrapper<bool>
{
	public bool Selected { get { return Value; } }

	public YesNoNameFormatter(bool item)
		: base(item)
	{
	}

	protected override NLSmartString GetName(bool value)
	{
		// The text comes from the wrapped value, read through Selected.
		return (Selected ? SCS900Strings.Value_Yes : SCS900Strings.Value_No);
	}
}
