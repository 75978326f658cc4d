/*
 * Shows an ad-linked object only when the ad system confirms a campaign matching adID, then
 * reports hovers over it to the ad server. Start hides showObject and starts a coroutine that
 * waits frame by frame until the ad machine is initialized. If the campaign exists, tracking is
 * switched on and the object is shown; otherwise the whole GameObject is deactivated. While
 * tracking, pointer enter records a time, and pointer exit posts the session and campaign IDs to
 * the server's api/hover endpoint.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using TortaZa;

public class AdViewableAsset : MonoBehaviour , IPointerEnterHandler , IPointerExitHandler, IPointerDownHandler
{
    public string adID;
    private bool startTracking;
    public GameObject showObject;

    private float startTime;

    // Use this for initialization
    void Start ()
    {
        if (LucidAds.instance == null)
        {
            gameObject.SetActive(false);
            return;
        }

        showObject.SetActive(false);

        // Started by name so the initialization wait runs over later frames instead of blocking
        // Start.
        StartCoroutine("CheckForCampaign");        
	}

    IEnumerator CheckForCampaign()
    {
        while (!LucidAds.instance.IsInitialized())
        {
            yield return null;
        }

        if (LucidAds.instance.adMachine.CheckForCampaignID(adID))
        {
            startTracking = true;
            showObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
	    	
	}

    public void OnPointerEnter (PointerEventData eventData)
    {
        // Pointer events that arrive before the campaign check succeeds are ignored, so no hover
        // is sent for an unconfirmed campaign.
        if (!startTracking)
            return;

        startTime = Time.time;
    }

    public void OnPointerDown(PointerEventData eventData)
    {

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!startTracking)
            return;

        float duration = Time.time - startTime;

        LSLog.Log("HoverItem: Sending Gaze Track for " + adID);

        StartCoroutine("SendHoverAPI");
    }


    IEnumerator SendHoverAPI()
    {
        WWWForm form = new WWWForm();

        form.AddField("sessionID", LucidAds.instance.adMachine.GetSessionID());
        form.AddField("campaignID", adID);
        form.AddField("isDevEnabled", "false");        
        
        // The server string and "api/hover" are joined with no separator, so any slash between
        // them has to come from the server value.
        using (UnityWebRequest webRequest = UnityWebRequest.Post(LucidAds.instance.adMachine.varssServer + "api/hover", form))
        {
            webRequest.Send();

            while (!webRequest.isDone && !webRequest.downloadHandler.isDone)
            {
                yield return null;
            }

            if (!string.IsNullOrEmpty(webRequest.error) || webRequest.responseCode != 200)
            {
                yield break;
            }
        }
    } 
}
