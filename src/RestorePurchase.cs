/*
 * Click passes straight through to RestorePurchases on the assigned PurchaseManager.
 */
using UnityEngine;
 
public class RestorePurchase : MonoBehaviour {
	public PurchaseManager IAP;
	
	public void Click (){
		IAP.RestorePurchases ();
	}
}
