/// <summary>
/// A text field set in the inspector by key; str is its text in the current language.
/// </summary>
[System.Serializable]
public class TranslatedString {

	public string key;

	public string str {
		get { return TextManager.translate[key]; }
	}
}
