/*
 * Localises a UILabel each time it starts or is enabled. It assigns a dedicated font for Japanese,
 * Chinese, Korean or Russian when one is set, strips shadow and outline effects from any label,
 * and replaces the text by looking it up as a key.
 */
using UnityEngine;

public class BaseUILabelTranslation : MonoBehaviour
{
	public UIFont FontJap;
	public UIFont FontChinese;
	public UIFont FontKorean;
	public UIFont FontRussian;
	public bool translateMe = true;
	// Use this for initialization
	void Start ()
	{
		init ();
	}
	
	private void init ()
	{
		string langage = BaseTextManager.GetLang ();

		if (GetComponent<UILabel> () != null) {
			if (langage == "ja") {
				if (FontJap != null) {
					GetComponent<UILabel> ().font = FontJap;
				}
			} else if (langage == "zhcn") {
				if (FontChinese != null) {
					GetComponent<UILabel> ().font = FontChinese;
				}
			} else if (langage == "ko") {
				if (FontKorean != null) {
					GetComponent<UILabel> ().font = FontKorean;
				}
			} else if (langage == "ru") {
				if (FontRussian != null) {
					GetComponent<UILabel> ().font = FontRussian;
				}
			}
			// This runs for every language, not only those that swap fonts.
			if (GetComponent<UILabel> ().effectStyle == UILabel.Effect.Shadow || GetComponent<UILabel> ().effectStyle == UILabel.Effect.Outline) {
				GetComponent<UILabel> ().effectStyle = UILabel.Effect.None;
			}
		}
		if (translateMe && GetComponent<UILabel> () != null) {
			UILabel temp = GetComponent<UILabel> ();
			temp.text = BaseTextManager.GetText (temp.text);
		}
	}
	
	void OnEnable ()
	{
		init ();
	}
}
