/*
 * Runs the pencil shop, paying for pencils with a gem count kept in PlayerPrefs and earning gems
 * from rewarded video ads. PlayerPrefs keys "PencilBought" + id use 1-based ids, while
 * "PencilSelected" holds a 0-based index into CheckImages and the price arrays. Start shows the
 * saved state, the purchase handler changes it, and Update redraws the gem total every frame.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Inventory : MonoBehaviour {
	public GameObject[] CheckImages;
	public int[] CharactersPrices;
	public GameObject[] CharactersPricesTag;
	public Text GemText;
	public GameObject NotEnoughStars;
	int GemsCount;

	void Start () {
		if (Advertisement.isSupported) {
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		

		}
		// Pencil 1 is always marked as owned.
		PlayerPrefs.SetInt ("PencilBought" + 1, 1);
		int SelectedIndex = PlayerPrefs.GetInt ("PencilSelected", 0);
		CheckImages [SelectedIndex].SetActive (true);
		// P is 1-based to match the PencilBought keys, so array access uses P-1.
		for (int P = 1; P <= CharactersPricesTag.Length; P++) {

			if (PlayerPrefs.GetInt ("PencilBought" + P, 0) == 1) {
				CharactersPricesTag [P-1].SetActive (false);
				CharactersPricesTag [P-1].SetActive (false);
			} else {
				CharactersPricesTag [P-1].GetComponent<Text> ().text = "" + CharactersPrices [P-1];
				CheckImages [P-1].SetActive (false);

			}
		}
	}
	// Update is called once per frame
	void Update () {
		// Read every frame because both purchases and the ad callback change the stored gem count.
		GemsCount = PlayerPrefs.GetInt ("GemsCount", 0);
		GemText.text = "" + GemsCount;
	}
	/// <summary>
	/// For example, with 50 gems and a price of 30 for CharacterId 3, the player keeps 20 gems and
	/// PencilSelected becomes 2. A pencil already owned is only selected and costs nothing.
	/// </summary>
	public void PencilSelectingOrBuying(int CharacterId)
	{
		if (PlayerPrefs.GetInt ("PencilBought" + CharacterId, 0) == 1) {
			PlayerPrefs.SetInt ("PencilSelected",CharacterId-1);
			for (int i = 0; i < CheckImages.Length; i++) {
				if (CharacterId == i+1) {
					CheckImages [i].SetActive (true);
				} else {
					CheckImages [i].SetActive (false);
				}
			}
			} else {
			if (PlayerPrefs.GetInt ("GemsCount", 0) >= CharactersPrices [CharacterId-1]) {
				PlayerPrefs.SetInt ("GemsCount", PlayerPrefs.GetInt ("GemsCount", 0)-CharactersPrices[CharacterId-1]);
				PlayerPrefs.SetInt ("PencilBought" + CharacterId, 1);
				PlayerPrefs.SetInt ("PencilSelected",CharacterId-1);
				CheckImages [CharacterId-1].SetActive (true);
				CharactersPricesTag [CharacterId-1].SetActive (false);
				for (int i = 0; i < CheckImages.Length; i++) {
					if (CharacterId == i+1) {
						CheckImages [i].SetActive (true);
					} else {
						CheckImages [i].SetActive (false);
					}
				}


			
		} else {

				NotEnoughStars.SetActive(true);

			}
	}
	}
	/// <summary>
	/// Shows the video only when the ad system reports it is ready and initialized; otherwise
	/// nothing happens.
	/// </summary>
	public void ShowUnityAd(string zone = "rewardedVideo")
	{
		var options = new ShowOptions  { resultCallback = AdCallbackHandler };
		if(Advertisement.IsReady(zone)&&Advertisement.isInitialized) 
		{
			Advertisement.Show(zone, options); //Unity Ad Type: Rewarded Video 
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);

		}
	}
	/// <summary>
	/// Only a finished ad pays, adding 20 gems. A skipped or failed ad only logs a message.
	/// </summary>
	void AdCallbackHandler(ShowResult optionsResult)
	{
		switch (optionsResult)
		{
		case ShowResult.Finished:
			PlayerPrefs.SetInt ("GemsCount", PlayerPrefs.GetInt ("GemsCount", 0)+20);

			break;
		case ShowResult.Skipped:
			Debug.Log("Ad Skipped");
			break;
		case ShowResult.Failed:
			Debug.Log("Ad failed");
			break;
		}
	}
}
