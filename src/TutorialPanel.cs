/*
 * Shows the tutorial slides and, depending on how it was opened, permanently removes either its
 * Continue or its Back button. Continue clears the ShowTutorial flag, saves, and fades into the
 * desert scene only once.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialPanel : MonoBehaviour 
{
    [SerializeField]
    private List<UISlideAnimation> slides;

    public LSScreenFader screenFader;
    private bool isLoadingGame = false;

    public void Initialize(bool cameFromQuestionMark)
    {
        AnimateSlides(true);

        if (cameFromQuestionMark)
        { // This panel are being accessed via the Question mark icon
            Transform continueButton = gameObject.transform.FindChild("ContinueButton");
            if (continueButton)
            {
                // The button leaves slides before Destroy so that AnimateSlides never touches the
                // destroyed object. On later calls FindChild finds nothing and this step is
                // skipped.
                slides.Remove(continueButton.gameObject.GetComponent<UISlideAnimation>());
                Destroy(continueButton.gameObject);
            }

        }
        else
        { // This panel is being accessed via the start game button
            Transform backButton = gameObject.transform.FindChild("BackButton");
            if (backButton)
            {
                slides.Remove(backButton.gameObject.GetComponent<UISlideAnimation>());
                Destroy(backButton.gameObject);
            }
        }
    }

    public void OnContinueButton()
    {
        if (isLoadingGame)
        {
            return;
        }

        // Stops repeated taps from starting several scene loads.
        isLoadingGame = true;

        // MenuScreen.Awake reads this key to keep the question-mark button on later visits.
        ZombieSaveManager.Instance.SetBool("ShowTutorial", false);
        ZombieSaveManager.Instance.CommitSave();

        StartCoroutine(UtilityFunctions.FadeOutLoadScene(screenFader, GameScenes.Desert, 0f));
    }

    public void AnimateSlides(bool animate)
    {
        for (int i = 0; i < slides.Count; i++)
        {
            slides[i].Animate(animate, 0);
        }
    }
}
