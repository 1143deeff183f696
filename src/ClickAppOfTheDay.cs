/*
 * Forwards OnClick to AppOfTheDayU5.Instance.Clicked, doing nothing without an instance.
 */
using UnityEngine;

public class ClickAppOfTheDay : MonoBehaviour
{

	void OnClick ()
	{
        if (AppOfTheDayU5.Instance)
        {
            AppOfTheDayU5.Instance.Clicked();
        }
	}
}
