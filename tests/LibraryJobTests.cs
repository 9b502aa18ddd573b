/*
 * Exercises the INI parser and the MIME encoders only through their public calls. An INI file is
 * written to a temporary path and parsed once in the constructor, then read back key by key with
 * typed GetSetting overloads passed by ref. The MIME codes are fetched by name, in any letter
 * case, from the shared manager instance and round-tripped through Base64, quoted-printable and
 * binary.
 */
using System;
using System.IO;
using System.Text;
using MIME;
using Xunit;

public class LibraryJobTests
{
	[Fact]
	public void IniParserReadsSectionsAndTypedSettings()
	{
		string path = Path.GetTempFileName();
		// Keys before any section header are read under "ROOT". "Note=cut=0.12" shows that only
		// the first '=' splits key from value, and "North = 12.5" that spaces around '=' are
		// trimmed.
		File.WriteAllText(path, "top=1\n[Site]\nName=North\nScale=0.9996\nCount=12\nShown=0\nBad=x\nNote=cut=0.12\nNorth = 12.5\n");
		IniParser ini = new IniParser(path);

		string name = null;
		double scale = 0;
		int count = 0;
		bool shown = true, top = false;
		Assert.True(ini.HasDataRead);
		Assert.True(ini.GetSetting("ROOT", "top", ref top) && top);
		Assert.True(ini.GetSetting("Site", "Name", ref name));
		Assert.Equal("North", name);
		Assert.True(ini.GetSetting("Site", "Note", ref name));
		Assert.Equal("cut=0.12", name);
		Assert.True(ini.GetSetting("Site", "Scale", ref scale));
		Assert.Equal(0.9996, scale);
		Assert.True(ini.GetSetting("Site", "North", ref name));
		Assert.Equal("12.5", name);
		Assert.True(ini.GetSetting("Site", "Count", ref count));
		Assert.Equal(12, count);
		Assert.True(ini.GetSetting("Site", "Shown", ref shown));
		Assert.False(shown);
		// "Bad=x" exists but is not an integer, so the int overload returns false; an unknown
		// section also returns false.
		Assert.False(ini.GetSetting("Site", "Bad", ref count));
		Assert.False(ini.GetSetting("Other", "Name", ref name));
	}

	[Fact]
	public void IniParserWithoutItsFileHasNoData()
	{
		Assert.False(new IniParser(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini")).HasDataRead);
	}

	[Fact]
	public void MimeCodesAreFoundByNameAndRoundTrip()
	{
		byte[] data = Encoding.UTF8.GetBytes(new string('a', 80) + "=é");

		string base64 = MimeCodeManager.Instance.GetCode("BASE64").EncodeFromBytes(data, 0, data.Length);
		// Base64 lines are cut at 76 characters, so the first CRLF starts at index 76 and IndexOf
		// plus 2 gives 78.
		Assert.Equal(76 + 2, base64.IndexOf("\r\n") + 2);
		Assert.Equal(data, MimeCodeManager.Instance.GetCode("base64").DecodeToBytes(base64.Replace("\r\n", "")));

		MimeCode qp = MimeCodeManager.Instance.GetCode("quoted-printable");
		string encoded = qp.EncodeFromBytes(data, 0, data.Length);
		Assert.Contains("=3D=C3=A9", encoded);
		// The 80 'a's force a soft break: the encoder puts "=" and a bare "\n" at index 75, so no
		// line exceeds 76 characters.
		Assert.Equal("=\n", encoded.Substring(75, 2));
		byte[] wrapped = Encoding.UTF8.GetBytes(new string('a', 74) + "é");
		Assert.Equal(new string('a', 74) + "=\n=C3=A9\n", qp.EncodeFromBytes(wrapped, 0, wrapped.Length));
		Assert.Equal("line 1\nline 2\n", qp.EncodeFromBytes(Encoding.ASCII.GetBytes("line 1\nline 2"), 0, 13));
		Assert.Equal("line 1\nline 2\n", qp.EncodeFromBytes(Encoding.ASCII.GetBytes("line 1\r\nline 2"), 0, 14));

		MimeCode binary = MimeCodeManager.Instance.GetCode("binary");
		Assert.Equal("abc", binary.EncodeFromBytes(Encoding.ASCII.GetBytes("xabc"), 1, 3));
	}

	[Fact]
	public void QuotedPrintableDecodesEscapes()
	{
		MimeCode qp = MimeCodeManager.Instance.GetCode("quoted-printable");

		// The decoded bytes end with CRLF, so decoding closes the last line with a line break.
		Assert.Equal(Encoding.UTF8.GetBytes("a=é\r\n"), qp.DecodeToBytes("a=3D=C3=A9"));
	}
}
