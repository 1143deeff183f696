// Stand-in for the NGUI interface kit's widgets: sprites, labels, textures, atlases and fonts, state only.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}

public class UISprite : MonoBehaviour
{
	public enum Type { Simple, Sliced, Tiled, Filled }

	public UIAtlas atlas;
	public string spriteName = "";
	public float alpha = 1;
	public Color color = Color.white;
	public int depth;

	public virtual Type type { get { return Type.Simple; } }

	// Blank placeholder art: every sprite is 100x100 pixels.
	public void MakePixelPerfect()
	{
		transform.localScale = new Vector3(100, 100, transform.localScale.z);
	}
}

public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}

public class UIFilledSprite : UISprite
{
	public float fillAmount = 1;

	public override Type type { get { return Type.Filled; } }
}

public class UILabel : MonoBehaviour
{
	public enum Effect { None, Shadow, Outline }

	public string text = "";
	public float alpha = 1;
	public UIFont font;
	public Effect effectStyle;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}
