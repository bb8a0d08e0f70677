using UnityEngine;
using Ads;

/// <summary>
/// The ad network and the leaderboard. A watched rewarded ad triggers the event of its reward.
/// </summary>
public class ThirdpartyManager : MonoBehaviour
{
	public static ThirdpartyManager Instance;
	public string leaderBoardID = "stage";

	void Awake(){
		Instance = this;
	}

	public void ShowBanner(){
		AdNetwork.ShowBanner ();
	}

	public void HideBanner(){
		AdNetwork.HideBanner ();
	}

	public void ShowRewardAd(RewardType type){
		AdNetwork.ShowRewardedAd (watched => {
			if (!watched) {
				return;
			}
			EventManager.TriggerEvent (type == RewardType.BattleSoul ? MyEvent.Ad_Battle : MyEvent.Ad_Circle);
		});
	}

	public void ReportLeaderBoardScore(int score){
		Social.ReportScore (score, leaderBoardID, success => Debug.Log ("leaderboard " + success));
	}
}
