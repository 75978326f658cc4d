// The Splash scene: the cover, the logo and headphones groups, the camera's fader, and the
// SplashScreen that loads the main menu.
using UnityEngine;
using UnityEngine.UI;

public static class SplashScene
{
    public static void Build()
    {
        GameObject cam = SceneKit.Make("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        LSScreenFader fader = cam.AddComponent<LSScreenFader>();

        GameObject canvas = SceneKit.Make("Canvas");
        CanvasGroup logo = SceneKit.Make<CanvasGroup>("Logo", canvas);
        SceneKit.Image("LogoImage", logo.gameObject, Color.white).sprite = SceneKit.Asset<Sprite>("Logo");
        CanvasGroup headphones = SceneKit.Make<CanvasGroup>("Headphones", canvas);
        SceneKit.Image("HeadphonesImage", headphones.gameObject, Color.white).sprite = SceneKit.Asset<Sprite>("Headphones");
        // Made last, so as the canvas's last child it draws over the logo and the headphones.
        Image cover = SceneKit.Image("FadeCover", canvas, Color.black);

        SplashScreen splash = SceneKit.Make<SplashScreen>("SplashScreen");
        splash.fadeCover = cover;
        // The MainMenu scene registered in GameHost.Start.
        splash.sceneToLoad = GameScenes.MainMenu;
        splash.logoGroup = logo;
        splash.headphonesGroup = headphones;
        splash.screenFader = fader;
    }
}
