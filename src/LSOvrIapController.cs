/*
 * Wraps Oculus Platform in-app purchase requests. GetProducts initializes the platform core if
 * needed and fetches the products listed in skus, and the purchase and consume requests hand their
 * results to the callbacks passed in.
 */
using UnityEngine;
using CUDLR;
using Oculus.Platform;
using Oculus.Platform.Models;

public class LSOvrIapController : MonoBehaviour {

	public string[] skus;
	private ProductList productList;
	private bool hasList;

	public void GetProducts(Message<ProductList>.Callback callback){

		Console.Log ("!!-- Core.Initialize Check --!!");
		if (!Core.IsInitialized())
		{
			Console.Log ("!!-- Core.Initialize --!!");
			Core.Initialize(null);
		}

		Console.Log ("!!-- GetProductsBySKU --!!");
		IAP.GetProductsBySKU(skus).OnComplete(callback);
	}
	
	// Update is called once per frame
	void Update () {
		// Pumps queued platform messages, so the OnComplete callbacks given here are called during
		// this component's Update.
		Request.RunCallbacks (0u);
	}

	public void AttemptPurchase(string sku, Message<Purchase>.Callback callback){
		IAP.LaunchCheckoutFlow(sku).OnComplete(callback);
	}

	public void ConsumePurchase(string sku, Message.Callback callback){
		IAP.ConsumePurchase(sku).OnComplete(callback);
	}
}
