public static class LocalizeExtensions
{
	/// <summary>
	/// The key's text in the current language; the text given is the only language shipped.
	/// </summary>
	public static string Localize(this string key, string text)
	{
		return text;
	}
}
