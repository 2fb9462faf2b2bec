using UnityEngine;
using Billing;

/// <summary>
/// Asks the app store for the player's earlier purchases and applies each one it hands back.
/// </summary>
public class PurchaseManager : MonoBehaviour {
	public const string UnlimJumpProduct = "unlim_jump";

	public void RestorePurchases (){
		AppStore.RestoreTransactions (OnRestored);
	}

	void OnRestored (string productId){
		// The flag JetpackHintHand reads: players with unlimited jumps never see the hint.
		if (productId == UnlimJumpProduct) {
			PlayerPrefs.SetInt ("UnlimJumpUse", 1);
			PlayerPrefs.Save ();
		}
	}
}
