// Stand-in for the ads and analytics service: prints each call; a rewarded video pays at once,
// as a watched one would.
using UnityEngine;

public class TallaTra
{
	public static TallaTra instance = new TallaTra();

	public void hideBanner() { Debug.Log("TallaTra hideBanner"); }

	public void logLevelStart(int level) { Debug.Log("TallaTra logLevelStart " + level); }

	public void logLevelEnd() { Debug.Log("TallaTra logLevelEnd"); }

	public void openRateUsPage() { Debug.Log("TallaTra openRateUsPage"); }

	public void showRewardedVideo()
	{
		Debug.Log("TallaTra showRewardedVideo");
		GameObject.Find("Game Manager").GetComponent<GameManager>().GiveReward();
	}
}
