// Stand-in for the NGUI interface kit's controls: buttons, button messages, checkboxes, grids and anchors.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;

	// The button takes clicks while its Collider is enabled.
	public bool isEnabled
	{
		get { Collider c = GetComponent<Collider>(); return c != null && c.enabled; }
		set { Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; }
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName = "";

	void OnClick()
	{
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject);
	}
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked = true;

	void OnClick()
	{
		isChecked = !isChecked;
	}
}

// Lays its active children out in rows of perRow cells when repositionNow is set.
public class UIGrid : MonoBehaviour
{
	const int perRow = 5;
	const float cell = 100;
	public bool repositionNow;

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		int i = 0;
		foreach (Transform child in ChildrenOf(transform))
		{
			if (!child.gameObject.active) continue;
			child.localPosition = new Vector3((i % perRow) * cell, -(i / perRow) * cell, child.localPosition.z);
			i++;
		}
	}

	static Transform[] ChildrenOf(Transform t)
	{
		var list = new Transform[t.GetChildCount()];
		for (int i = 0; i < list.Length; i++) list[i] = t.GetChild(i);
		return list;
	}
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}
