// Stand-in for the host's string codec: ApplyXor decodes nothing and returns its text unchanged.
public static class StringXorCodec
{
	public static string ApplyXor(string text, int key)
	{
		return text;
	}
}
