using UnityEngine;

/// <summary>
/// Tiled sprites are sprites that are capable of repeating their inner area instead of stretching it out.
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// Always Tiled, so the inner area repeats instead of stretching.
	/// </summary>
	override public UISprite.Type type { get { return Type.Tiled; } }
}
