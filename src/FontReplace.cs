/*
 * Serializable record pairing the lng string with a list of UIFont assets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FontReplace {
	public string lng;
	public List<UIFont> listFont;
}
