/*
 * Starts loading "scene1" in the background and calls TallaTra.instance.hideBanner; NewGameIcon
 * opens a store page.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{

	// Use this for initialization
	void Start () 
	{
		Application.LoadLevelAsync ("scene1");
		TallaTra.instance.hideBanner();
    }

    public void NewGameIcon()
    {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.galvetra.grand.auto.theft.police.chase3d");
    }
}
