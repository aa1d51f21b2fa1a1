using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The promo icons of the final complete panel; each gets a random sprite of iconSprites.
/// </summary>
public class AllGameIcons : MonoBehaviour
{
	public static AllGameIcons instance;
	public Image[] icons;
	public Sprite[] iconSprites;

	void Awake ()
	{
		instance = this;
	}

	public void ChangeRandomIcons ()
	{
		for (int i = 0; i < icons.Length; i++) {
			icons [i].sprite = iconSprites [Random.Range (0, iconSprites.Length)];
		}
	}
}
