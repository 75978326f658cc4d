// The menu scene's ad and store objects: LucidAds (pointed at the host's ad server) with its stage
// controller and theater as children, an AdViewableAsset billboard, and the store on the IAP panel.
using Oculus.Platform.Models;
using TortaZa;
using UnityEngine;
using UnityEngine.UI;

public static class MenuAds
{
    public const string AppID = "vr-defence-host";
    public const string BillboardCampaign = "jeep-tour-360";
    public static readonly string[] Skus = { "cash_pack_small", "cash_pack_medium", "cash_pack_large" };

    public static void Build(GameObject iapPanel)
    {
        LucidAds ads = SceneKit.Make<LucidAds>("LucidAds");
        ads.applicationID = AppID;
        ads.varssServer = GameHost.AdServerUrl;

        VARSSv2_StageController stage = SceneKit.Make<VARSSv2_StageController>("StageController", ads.gameObject);
        ads.stageController = stage;
        stage.smallTheater = SceneKit.Make("SmallTheater", ads.gameObject, false);
        stage.smallTheater2DPlayer = Player("TheaterScreen", stage.smallTheater, true);
        stage.threesixthyPlayer = Player("360Player", ads.gameObject, false);

        // The theater camera (not the main camera) with its fader, the countdown and the back button.
        stage.theaterCamObj = SceneKit.Make("TheaterCamera", ads.gameObject, false);
        stage.theaterCamObj.AddComponent<Camera>();
        stage.theaterCamFader = stage.theaterCamObj.AddComponent<LSScreenFader>();
        stage.clockTimerLabel = SceneKit.Text("Countdown", stage.theaterCamObj, "--");
        // The button's animator states show it (ShowBackToGame) or hide it (BaseButtonState); hidden, it takes no taps.
        Button back = SceneKit.Button("BackToGame", stage.theaterCamObj, null, "BACK TO GAME");
        stage.buttonAnimator = back.gameObject.AddComponent<Animator>();
        SceneKit.Wire(back, () =>
        {
            if (stage.buttonAnimator.CurrentState == "ShowBackToGame")
                stage.StopADPlay();
        });

        // A billboard in the menu showing one campaign; looking at it and away sends a hover report.
        AdViewableAsset billboard = SceneKit.Make<AdViewableAsset>("Billboard");
        billboard.transform.position = new Vector3(2.5f, 1.5f, 4f);
        billboard.adID = BillboardCampaign;
        billboard.showObject = SceneKit.Make("BillboardImage", billboard.gameObject);
        billboard.showObject.AddComponent<Renderer>();

        // The store: asked for its products at the start, it answers while its panel is open (the
        // controller runs the callbacks); a button a product, whose click asks for checkout.
        LSOvrIapController store = iapPanel.AddComponent<LSOvrIapController>();
        store.skus = Skus;
        store.GetProducts(products =>
        {
            if (iapPanel == null)
                return; // asked by a menu scene since unloaded
            foreach (Product product in products.Data)
            {
                string sku = product.Sku;
                SceneKit.Button(sku, iapPanel, () => store.AttemptPurchase(sku, purchase =>
                {
                    if (purchase.IsError)
                        Debug.Log("Store: " + sku + " not purchased (unpaid)");
                    else
                        store.ConsumePurchase(sku, consumed => Debug.Log("Store: " + sku + (consumed.IsError ? " purchased, not consumed" : " purchased and consumed")));
                }), sku);
            }
        });
    }

    static MediaPlayerCtrl Player(string name, GameObject parent, bool active)
    {
        MediaPlayerCtrl player = SceneKit.Make<MediaPlayerCtrl>(name, parent, active);
        player.gameObject.AddComponent<Renderer>();
        return player;
    }
}
