/*
 * Serves as the single entry point to the VARSSv2 ad machine and passes ad-play requests to the
 * stage controller. Awake requires an applicationID. The first component that has one registers
 * itself as instance and calls Initialize, which creates the ad machine, optionally overrides its
 * server, subscribes to download progress, keeps the component across scene loads and starts the
 * machine. Callers then check IsInitialized, read session entries or the download queue, or call
 * RequestAdPlay, which hands the machine's next ad to the stage controller only when the machine
 * accepts the request. Download progress reports are copied into the public inspector fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace TortaZa
{
    public class LucidAds : MonoBehaviour
    {
        /// <summary>
        /// Set only by the first LucidAds whose Awake has an application ID; other code reaches the
        /// ad machine through this. Later ones with an application ID destroy themselves.
        /// </summary>
        public static LucidAds instance = null;
        public VARSSv2 adMachine;

        public string applicationID = string.Empty;
        public string varssServer = string.Empty;

        public Vector3 offScreenPos = new Vector3(-10000f, -10000f, -10000f);

        private static float startTime;

        [Header("Download Progress")]
        public float currentDownloadProgress = 0f;
        public int currentDownloadCountRemaining = 0;


        [Header("UnityAds")]
        public VARSSv2_StageController stageController;

        void Awake()
        {
            // Without an application ID the component neither registers nor initializes, so
            // instance stays null for other code that reads it.
            if (string.IsNullOrEmpty(applicationID))
            {
                Debug.LogError("LucidADs: APP ID is missing");
                return;
            }
            else
            {
                if (instance == null)
                {
                    instance = this;
                }
                else
                {
                    Destroy(gameObject);
                    return;
                }

                Initialize(applicationID);
            }
        }

        public bool IsInitialized()
        {
            return adMachine.initialized;
        }

        public VARSSv2EntryData[] GetSessionEntries()
        {
            return adMachine.entriesInSession.entries;
        }

        public Dictionary<string,VARSSv2EntryData> GetDownloadQueue()
        {
            return adMachine.downloadQueue;
        }

        public void Initialize(string appID)
        {
            // Works through the static instance, so instance must already be set; Awake assigns it
            // just before calling this.
            instance.adMachine = new VARSSv2();
            if (!string.IsNullOrEmpty(varssServer))
                instance.adMachine.varssServer = varssServer;
            instance.adMachine.DownloadProgressEvent += DownloadProgressDelegate;
            MonoBehaviour.DontDestroyOnLoad(instance);

            instance.adMachine.Initialize(appID, instance);

            startTime = Time.time;

            // Moves this GameObject to offScreenPos, which is (-10000, -10000, -10000) by default.
            gameObject.transform.position = offScreenPos;

            LSLog.Log("LucidAds: Initializtion is complete", LSLog.LogColor.lime);            
        }

        public void DEBUGRequestAdPlay()
        {
            RequestAdPlay();
        }

        public void DEBUGValueAdPlay()
        {
            RequestAdPlay(true);
        }

        public void DEBUGStopAdPlay()
        {
            stageController.StopADPlay();
        }        

        /// <summary>
        /// The same callback goes to both the ad machine and the stage controller. If the machine
        /// refuses, nothing is played and false is returned.
        /// </summary>
        public bool RequestAdPlay(bool valueExchange = false, Action callback = null)
        {
            if (adMachine.RequestAdPlay(valueExchange,callback))
            {
                stageController.ProcessAndPlayAD(adMachine.nextAdToPlay, callback, adMachine, valueExchange);
                Debug.Log("AD Play Request: true");
                return true;
            }

            Debug.Log("AD Play Request: false");

            return false;
        }

        /// <summary>
        /// This static shortcut reads through instance, so a registered LucidAds is required.
        /// </summary>
        public static bool WillAdPlay(bool incrementAdPlay = false)
        {
            return instance.adMachine.WillAdPlay(incrementAdPlay);
        }

        bool DownloadProgressDelegate(int filesRemaining, float percentageComplete)
        {
            currentDownloadCountRemaining = filesRemaining;
            currentDownloadProgress = percentageComplete;

            return true;
        }
    }

}
