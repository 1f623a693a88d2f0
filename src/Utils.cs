public static class Utils {

	/// <summary>
	/// Wraps the text in a rich-text colour tag, hex given without '#', e.g. "ffffff".
	/// </summary>
	public static string ColorTagString (string text, string hex) {
		return "<color=#" + hex + ">" + text + "</color>";
	}
}
