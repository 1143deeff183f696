/*
 * Shrinks this object once at Start when the current language has a configured percentage below
 * 100, scaling x and y and keeping z. Languages not listed, and values of 100 or more, leave the
 * scale untouched. A later language change is not picked up, since the check runs only in Start.
 */
using UnityEngine;

public class ResizeFontTranslation : MonoBehaviour {
	/// <summary>
	/// Percentages of the original size; only values under 100 apply, so these can shrink the
	/// object but never enlarge it.
	/// </summary>
	public float JapaneseResize = 100f;
	public float KoreanResize = 100f;
	public float ChineseResize = 100f;
	public float GermanResize = 100f;
	public float HungarianResize = 100f;
	public float PolishResize = 100f;
	public float RomanianResize = 100f;
	public float PortugueseResize = 100f;
	public float RussianResize = 100f;
	// Use this for initialization
	void Start () {
	// GetLang is queried branch by branch until one code matches, and only that language's factor
	// is applied.
	if(BaseTextManager.GetLang()=="ja"){
			if(JapaneseResize<100){
				// With 80 and a scale of (2, 1, 1), the result is (1.6, 0.8, 1).
				transform.localScale=new Vector3(transform.localScale.x*(JapaneseResize/100),transform.localScale.y*(JapaneseResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang()=="ko"){
			if(KoreanResize<100){
				transform.localScale=new Vector3(transform.localScale.x*(KoreanResize/100),transform.localScale.y*(KoreanResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang()=="zhcn"){
			if(ChineseResize<100){
				transform.localScale=new Vector3(transform.localScale.x*(ChineseResize/100),transform.localScale.y*(ChineseResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang()=="de"){
			if(GermanResize<100){
				transform.localScale=new Vector3(transform.localScale.x*(GermanResize/100),transform.localScale.y*(GermanResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang()=="hu"){
			if(HungarianResize<100){
				transform.localScale=new Vector3(transform.localScale.x*(HungarianResize/100),transform.localScale.y*(HungarianResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang()=="pl"){
			if(PolishResize<100){
				transform.localScale=new Vector3(transform.localScale.x*(PolishResize/100),transform.localScale.y*(PolishResize/100),transform.localScale.z);
			}
		}else if(BaseTextManager.GetLang()=="ro"){
			if(RomanianResize<100){
				transform.localScale=new Vector3(transform.localScale.x*(RomanianResize/100),transform.localScale.y*(RomanianResize/100),transform.localScale.z);
			}
		}
		else if(BaseTextManager.GetLang()=="pt-rBR"){
			if(PortugueseResize<100){
				transform.localScale=new Vector3(transform.localScale.x*(PortugueseResize/100),transform.localScale.y*(PortugueseResize/100),transform.localScale.z);
			}
		}
		else if(BaseTextManager.GetLang()=="ru"){
			if(RussianResize<100){
				transform.localScale=new Vector3(transform.localScale.x*(RussianResize/100),transform.localScale.y*(RussianResize/100),transform.localScale.z);
			}
		}
	
	
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
