/*
 * Shows a pop-up banner the first time an achievement is unlocked. setAchiev always submits the
 * achievement, stops early for ids already saved in PlayerPrefs, and otherwise fills in the title
 * text and icon, then starts the animation. Update slides the banner in by raising the UIAnchor
 * offset, keeps it up until a 3-second timer runs out, and slides it back out. After that it moves
 * the banner off screen and deactivates it, while the background alpha pulses the whole time.
 */
using UnityEngine;

public class AchievViewer : MonoBehaviour {
    
	float scale = -0.5f;
	/// <summary>
	/// Phase: 0 idle, 1 sliding in, 2 on screen or sliding out.
	/// </summary>
	int etape  = 0;
	float timeAchiev = 0;
	float alpha = 0.8f;
	bool alphaSens = false;
	public UISprite vignette;
	public GameObject fond;
	public GameObject letext;
	int nbAchiev = 0;
	
	void Start () 
	{
	 
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (etape > 0)
		{
			timeAchiev-= Time.deltaTime;
			if (etape == 1)
			{
				// At 2 units per second, going from -0.5 to 0 takes 0.25 s.
				scale+=2.0f*Time.deltaTime;
				if (scale > 0.0f){
					scale = 0.0f;
					etape = 2;
				}
			}
			else if (timeAchiev <= 0)
			{
				// timeAchiev keeps counting during the slide-in, so the banner waits here only for
				// what is left of the 3 s.
				scale-=2.0f*Time.deltaTime;
				if (scale < -0.5f){
					scale = -0.5f;
					gameObject.GetComponent<UIAnchor>().enabled = false;
					transform.localPosition = new Vector3(0, 1000, transform.localPosition.z);
					etape = 0;
					nbAchiev = 0;
                    gameObject.SetActiveRecursively(false);
				}					
			}
			
			// Alpha swings between about 0.5 and 0.6 at 0.5 per second, and can pass each bound by
			// one frame's step.
			if (alphaSens){
				alpha-=0.5f*Time.deltaTime;
				if (alpha<0.5f){
					alphaSens = false;
				}
			}
			else{
				alpha+=0.5f*Time.deltaTime;
				if (alpha>0.6f){
					alphaSens = true;
				}
			}
			
			gameObject.GetComponent<UIAnchor>().relativeOffset.x = scale;
			fond.GetComponent<UISprite>().alpha = alpha;
			
		}
		
	}
	
	public void setAchiev(int achiev)
	{
        PluginScript.Instance.submitAchievement("com.renrivan.game.Animals.achiev" + achiev);
		
		if (PlayerPrefs.HasKey("achiev"+achiev))
		{
			// A repeat unlock shows nothing, and hides the banner only when no banner is running,
			// so one that is on screen stays up.
			if (timeAchiev <= 0)
			{
                gameObject.SetActiveRecursively(false);
			}
			return;
		} 
        PluginScript.Instance.track("/achiev/" + achiev);
		scale = -0.5f;
		if (!gameObject.GetComponent<UIAnchor>().enabled)
			gameObject.GetComponent<UIAnchor>().enabled = true;
		
		
        nbAchiev++;
        // While a banner is up, a second title is added on a new line and the background grows to
        // 100. A third title makes nbAchiev 3, which replaces the text, resets the count to 1 and
        // restores the height to 70.
        if (timeAchiev > 0 && nbAchiev <= 2)
        {
			UILabel lelabel = letext.GetComponent<UILabel>();
			lelabel.text = lelabel.text + "\n"+BaseTextManager.GetText("achievTitle"+achiev);
			fond.transform.localScale = new Vector3(fond.transform.localScale.x, 100, fond.transform.localScale.z);
		}
		else
		{
			letext.GetComponent<UILabel>().text = BaseTextManager.GetText("achievTitle"+achiev);
			nbAchiev = 1;
			fond.transform.localScale = new Vector3(fond.transform.localScale.x, 70, fond.transform.localScale.z);
        }

		
		
		timeAchiev = 3;
		etape = 1;
		// Saving the key makes any later call with this id take the early return.
		PlayerPrefs.SetInt("achiev"+achiev, 1);

        int nbachiev = achiev;
        // The icon is picked by id range: 16 gives skin, 28 gives defis, and 5 gives fruit.
        if ((nbachiev >= 12 && nbachiev <= 14) || (nbachiev >= 20 && nbachiev <= 22))
        {
            vignette.spriteName = "vignette_score";
        }
        else if (nbachiev >= 15 && nbachiev <= 19)
        {
            vignette.spriteName = "vignette_skin";
        }
        else if ((nbachiev >= 23 && nbachiev <= 27) || (nbachiev >= 29 && nbachiev <= 40) || nbachiev == 1 || nbachiev == 28)
        {
            vignette.spriteName = "vignette_defis";
        }
        else
        {
            vignette.spriteName = "vignette_fruit";
        }
	}
}
