/*
 * Fetches an ad session from a server, keeps its videos on disk, decides when an ad may play and
 * reports playback events back. Initialize starts SendInitData on the given MonoBehaviour once an
 * advertising id is known or unavailable. SendInitData parses the reply into entriesInSession,
 * merges download flags from the cached VARSS.json, deletes stray .mp4 files and downloads the
 * rest one by one. RequestAdPlay uses SessionData's request counter to pick a random downloaded
 * entry into nextAdToPlay. AdPlay, the quartile calls, AdCompleted and AdEnd then post that
 * entry's id with the session and viewer ids.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using System;
using SimpleJSON;
using System.IO;
using TortaZaTools;

namespace TortaZa
{
	/// <summary>
	/// JsonUtility serializes an object's fields rather than a bare array, so the entry array is
	/// wrapped as the entries field. The default value of this struct has entries null, and Count,
	/// IsEmpty, the indexer and enumeration then throw, so it must be built or deserialized before
	/// use.
	/// </summary>
	[Serializable]
	public struct JSONWrapperVARSSEntries : IEnumerable<VARSSv2EntryData>
	{
		public VARSSv2EntryData[] entries;

		public JSONWrapperVARSSEntries (int count)
		{
			entries = new VARSSv2EntryData[count];
		}

		public int Count {
			get {
				return entries.Length;
			}
		}

		public bool IsEmpty {
			get {
				return 0 == entries.Length;
			}
		}

		/// <summary>
		/// The setter writes into the array, which every copy of this struct shares, so an
		/// assignment through any copy is seen by all of them.
		/// </summary>
		public VARSSv2EntryData this [int index] {
			get {
				return entries [index];
			}
			set {
				entries [index] = value;
			}
		}

		public IEnumerator<VARSSv2EntryData> GetEnumerator ()
		{
			return ((IEnumerable<VARSSv2EntryData>)entries).GetEnumerator ();
		}

		IEnumerator IEnumerable.GetEnumerator ()
		{
			return ((IEnumerable<VARSSv2EntryData>)entries).GetEnumerator ();
		}
	}

	public class VARSSv2 {
		private static readonly string varssTestServer = "http://203.0.113.10:8080/";
		public static readonly string subdirectory = "VARSSv2";

		/// <summary>
		/// Base address that every endpoint path is appended to; it must end with a slash because
		/// paths such as "api/launch" are concatenated directly.
		/// </summary>
		public string varssServer = varssTestServer;

		/// <summary>
		/// Entries still to be fetched; SendInitData fills it and ProcessDownloadQueue works
		/// through it.
		/// </summary>
		public Dictionary<string, VARSSv2EntryData> downloadQueue = new Dictionary<string, VARSSv2EntryData> ();
		/// <summary>
		/// Full paths of videos already on disk; ClearOldVideos keeps only the .mp4 files whose
		/// path string is in this list.
		/// </summary>
		List<string> downloaded = new List<string> ();

		public bool isDevMode = false;

		public bool isPlayingAD = false;

		/// <summary>
		/// One 64 KiB buffer handed to every ToFileDownloadHandler; ProcessDownloadQueue runs
		/// downloads one after another, so two of them never use it at once.
		/// </summary>
		byte[] buffer = new byte[65536];

		MonoBehaviour CoroutineHelper;

		/// <summary>
		/// Gates RequestAdPlay and CheckForCampaignID; SendInitData and ProcessDownloadQueue set
		/// it, and it is cleared when the server returns no ads.
		/// </summary>
		public bool initialized = false;

		string JSONFilename {
			get {
				return Application.persistentDataPath + "/" + subdirectory + "/VARSS.json";
			}
		}

		public bool Initialized {
			get {
				return initialized;
			}
		}

		InitData initdata;

		SessionData sessionData = new SessionData ();

		/// <summary>
		/// Holds its default value until SendInitData assigns it, so its entries array is null
		/// before then.
		/// </summary>
		public JSONWrapperVARSSEntries entriesInSession;

		/// <summary>
		/// Entry chosen by RequestAdPlay; its id is the campaignID in every report, or "0" while
		/// this is null.
		/// </summary>
		public VARSSv2EntryData nextAdToPlay = null;
		public bool requestAdPlayValueExchange = false;

		public Action RequestAdPlayCallback;
		/// <summary>
		/// Server start time from the ad/play reply, sent as a whole number by SendAdCompleted and
		/// SendAdClose; it keeps its previous value (0 at first) until that reply arrives.
		/// </summary>
		public double playTimeUnixEpoch;

		/// <summary>
		/// Called with (remaining downloads, progress); a false return to WebReqDownload's call
		/// cancels that download, and a final (0, 1f) call marks the end of downloading.
		/// </summary>
		public event DownloadProgressDelegate DownloadProgressEvent;

		/// <summary>
		/// Optional extra addresses; when one is non-empty, SendQuartileData posts the same form
		/// there after the server accepts it.
		/// </summary>
		public string FirstQuartileURL = string.Empty;
		public string SecondQuartileURL = string.Empty;
		public string ThirdQuartileURL = string.Empty;

		bool chooseAnotherAd = true;

		public string GetSessionID ()
		{
			return sessionData.sessionID;
		}

		/// <summary>
		/// mb must stay active, because every coroutine of this class runs on it. If the
		/// advertising id request is accepted, its callback starts SendInitData later; otherwise
		/// the viewer id becomes "0" and SendInitData starts at once.
		/// </summary>
		public void Initialize (string appID, MonoBehaviour mb)
		{
			initdata = new InitData (appID);
			CoroutineHelper = mb;

			if (Application.RequestAdvertisingIdentifierAsync (
				    AdvertisingIdentifierCallback))
				;
			else {
				initdata.viewerID = "0";
				CoroutineHelper.StartCoroutine (SendInitData ());
			}
		}

        public bool CheckForCampaignID (string id)
        {

            // entriesInSession is only assigned on the way to initialization, so it is not read
            // before then.
            if (!initialized)
                return false;

            // Linear scan by id; each id is logged as it is checked.
            foreach (var ads in entriesInSession)
            {
                LSLog.Log(ads.id);
                if (ads.id == id)
                    return true;
            }

            return false;

        }

		void AdvertisingIdentifierCallback (string advertisingId, bool trackingEnabled, string errorMsg)
		{
			initdata.viewerID = advertisingId;

			CoroutineHelper.StartCoroutine (SendInitData ());
		}

		void DeserializeJSONDataFromServer (string jText)
		{
			// The server sends "[]" when there are no ads; only that exact text takes this path,
			// and the session data is left unchanged.
			if (jText.Equals ("[]")) {
				entriesInSession = new JSONWrapperVARSSEntries (0);
				return;
			}
			var json = SimpleJSON.JSON.Parse (jText);
			// Session settings are read from the first element only, while every element also
			// becomes one entry below; the play counters restart for the new session.
			sessionData.sessionID = json [0] ["sessionID"].Value;
			sessionData.firstAdPlay = json [0] ["firstAdPlay"].AsInt;
			sessionData.nextAdPlay = json [0] ["nxtAdPlay"].AsInt;
			sessionData.plays = 0;
			sessionData.firstAdHasPlayed = false;
			sessionData.hasThisAdPlayed = new HashSet<int> ();

			entriesInSession = new JSONWrapperVARSSEntries (json.Count);
			for (int i = 0; i < json.Count; i++) {
				entriesInSession [i] = VARSSv2EntryData.CreateFromServerJSON (json [i]);
			}
		}

		/// <summary>
		/// Overwrites VARSS.json with the current entries and their isDownloaded flags, so a later
		/// launch, even a failed one, can tell which files are complete. The folder must already
		/// exist, or File.CreateText throws.
		/// </summary>
		void SerializeJSONData ()
		{
			// VARSS.json
			StreamWriter writer = File.CreateText (JSONFilename);

			writer.WriteLine (JsonUtility.ToJson (entriesInSession));

			writer.Flush ();
			writer.Close ();
		}

		IEnumerator SendInitData ()
		{
			WWWForm form = new WWWForm ();
			form.AddField ("appID", initdata.appID);
			form.AddField ("viewerID", initdata.viewerID);
			form.AddField ("ostype", initdata.OSType);
			form.AddField ("SDKVersion", initdata.SDKVersion);
			form.AddField ("isDevEnabled", isDevMode ? "true" : "false");

			LSLog.Log ("VARSS: Attempting Connection", LSLog.LogColor.lime);
			
			using (UnityWebRequest webRequest = UnityWebRequest.Post (varssServer + "api/launch", form)) {
				webRequest.Send ();
				while (!webRequest.isDone && !webRequest.downloadHandler.isDone) {
					yield return null;
				}

				// Any transport error or any status other than 200 counts as failure.
				if (!string.IsNullOrEmpty (webRequest.error) || webRequest.responseCode != 200) {
					
					LSLog.LogError ("Failed to reach VARSS Server");

					LSLog.Log (webRequest.downloadHandler.text);

					// SAFETY
					if (Directory.Exists (VARSSv2EntryData.GetVarssPathLocation ())
					    && File.Exists (JSONFilename)) {
						// Load from VARSS.json

						entriesInSession = JsonUtility.FromJson<JSONWrapperVARSSEntries> (File.ReadAllText (JSONFilename));

						// Entries are objects, so setting isDownloaded on the loop variable
						// updates the stored entry; the flag is set only when the video file still
						// exists.
						foreach (VARSSv2EntryData entry in entriesInSession) {
							if (File.Exists (entry.GetVarssFileLocation ())) {
								entry.isDownloaded = true;
							}
						}
					}

					// Ends without touching the download queue or the initialized flag.
					yield break;
				}

				DeserializeJSONDataFromServer (webRequest.downloadHandler.text);
			}

			// The folder must exist before VARSS.json is written or the folder is listed.
			if (!Directory.Exists (VARSSv2EntryData.GetVarssPathLocation ())) {
				Directory.CreateDirectory (VARSSv2EntryData.GetVarssPathLocation ());
			}

			// No ads: every cached video and VARSS.json are removed and playback is turned off.
			// File.Delete does nothing for a missing file.
			if (entriesInSession.IsEmpty) {
				var path = VARSSv2EntryData.GetVarssPathLocation ();

				string[] oldFiles = Directory.GetFiles (path, "*.mp4");

				foreach (var f in oldFiles) {
					File.Delete (f);
				}
                
				File.Delete (JSONFilename);
                LSLog.Log("VARSS: No AD Data");
                initialized = false;
			} else {
				// Carries download flags over from the last run by matching ids, so finished
				// videos are not fetched again. Example: saved {A: true, B: false} and server {A,
				// C} leave A downloaded and C pending.
				if (File.Exists (JSONFilename)) {
					var savedState = JsonUtility.FromJson<JSONWrapperVARSSEntries> (File.ReadAllText (JSONFilename));
					foreach (var serializedEntry in savedState) {
						foreach (var entry in entriesInSession) {
							if (serializedEntry.id.Equals (entry.id)) {
								entry.isDownloaded = serializedEntry.isDownloaded;
							}
						}
					}
				}

				// Saved before any download starts, so the file matches the new entry list even if
				// the queue is interrupted.
				SerializeJSONData ();

				// Dictionary.Add throws on a repeated key, so ids must be unique within a session.
				foreach (var entry in entriesInSession) {
					if (!entry.isDownloaded) {
						// Keyed by campaign id: each entry has its own file, even with a shared URL.
						downloadQueue.Add (entry.id, entry);
					} else {
						downloaded.Add (entry.GetVarssFileLocation ());
					}
				}

				// Runs after the split, so the .mp4 files of entries still queued are also deleted
				// and fetched again; only files listed in downloaded remain.
				ClearOldVideos ();

				if (downloadQueue.Count > 0) {
					// When some videos are already on disk, ads may play from them while the rest
					// download. Example: with 5 entries and 2 queued, initialized becomes true
					// here.
					if (downloadQueue.Count < entriesInSession.Count) {
						if (!initialized)
							initialized = true;
					}

					// Waits here until every queued download has finished, failed or been
					// cancelled.
					yield return CoroutineHelper.StartCoroutine (ProcessDownloadQueue ());
				} else {
					if (DownloadProgressEvent != null) {
						DownloadProgressEvent (0, 1f);
					}

					initialized = true;
				}
			}

		}

		void ClearOldVideos ()
		{
			var path = VARSSv2EntryData.GetVarssPathLocation ();

			string[] otherFiles = Directory.GetFiles (path, "*.mp4");

			foreach (var f in otherFiles) {
				if (!downloaded.Contains(f))
				{
					File.Delete (f);
				}
			}
		}

		IEnumerator ProcessDownloadQueue ()
		{
			// count is passed as the number remaining and counts down: with 3 queued, the
			// downloads receive 3, 2 and 1.
			int count = downloadQueue.Count;
			foreach (VARSSv2EntryData entry in downloadQueue.Values) {
				yield return CoroutineHelper.StartCoroutine (WebReqDownload (entry, count--));

				LSLog.Log ("Download Completed: " + entry.id);

				// Saving after each download keeps VARSS.json in step, so finished files are still
				// known if the queue is cut short.
				SerializeJSONData ();

				// Set after the first attempt, successful or not, so playback can start before the
				// queue is done.
				if (!initialized) {
					initialized = true;
				}
			}

			if (DownloadProgressEvent != null) {
				DownloadProgressEvent (0, 1f);
			}

			initialized = true;
		}


		IEnumerator WebReqDownload (VARSSv2EntryData entry, int count)
		{
			using (UnityWebRequest webRequest = new UnityWebRequest (entry.videoURL)) {
				// The handler writes the response body straight to the entry's file path, using
				// the shared buffer.
				webRequest.downloadHandler = new ToFileDownloadHandler (buffer, entry.GetVarssFileLocation ());

				webRequest.Send ();

				while (!webRequest.isDone) {
					if (DownloadProgressEvent != null) {
						// A false return ends the coroutine; leaving the using block disposes the
						// request, and the entry stays not downloaded.
						if (!DownloadProgressEvent (count, webRequest.downloadProgress)) {
							yield break;
						}
					}

					yield return null;
				}

				// A failed download is only logged; the entry stays not downloaded, so
				// RequestAdPlay passes over it.
				if (!string.IsNullOrEmpty (webRequest.error) || webRequest.responseCode != 200) {
					Debug.Log ("Error: " + webRequest.error);
				} else {
					// Once the file is downloaded, update the entry object to reflect that.
					entry.isDownloaded = true;
				}
			}
		}

		public void OnFirstQuartilePlay ()
		{
			CoroutineHelper.StartCoroutine (SendQuartileData (varssServer + "ad/play/firstQ", FirstQuartileURL));
		}

		public void OnSecondQuartilePlay ()
		{
			CoroutineHelper.StartCoroutine (SendQuartileData (varssServer + "ad/play/midP", SecondQuartileURL));
		}

		public void OnThirdQuartilePlay ()
		{
			CoroutineHelper.StartCoroutine (SendQuartileData (varssServer + "ad/play/thirdQ", ThirdQuartileURL));
		}

		/// <summary>
		/// Posts the event to the server, then posts the same form to URL2, but only if the first
		/// post succeeded and URL2 is non-empty. Failures are dropped without retry.
		/// </summary>
		IEnumerator SendQuartileData (string URL1, string URL2 = null)
		{
			WWWForm form = new WWWForm ();
			form.AddField ("sessionID", sessionData.sessionID);
			// campaignID is "0" until an ad has been chosen.
			form.AddField ("campaignID", nextAdToPlay == null ? "0" : nextAdToPlay.id);
			form.AddField ("viewerID", initdata.viewerID);
			form.AddField ("isDevEnabled", isDevMode ? "true" : "false");

			using (UnityWebRequest webRequest = UnityWebRequest.Post (URL1, form)) {
				webRequest.Send ();
				while (!webRequest.isDone && !webRequest.downloadHandler.isDone) {
					yield return null;
				}

				if (!string.IsNullOrEmpty (webRequest.error) || webRequest.responseCode != 200) {
					yield break;
				}
			}


			if (!string.IsNullOrEmpty (URL2)) {
				using (UnityWebRequest webRequest = UnityWebRequest.Post (URL2, form)) {
					webRequest.Send ();
					while (!webRequest.isDone && !webRequest.downloadHandler.isDone) {
						yield return null;
					}

					if (!string.IsNullOrEmpty (webRequest.error) || webRequest.responseCode != 200) {
						yield break;
					}
				}
			}

		}

		// valueExchange, defaults to false. If this is true, it ignores the normal settings and will play an ad.
		public bool RequestAdPlay (bool valueExchange = false, Action callback = null)
		{
			// Refuses while an earlier ad is still marked as playing; the stage controller clears
			// this flag when it finishes.
			if (isPlayingAD)
				return false;

			if (initialized == false)
				return false;

			// Value exchange bypasses the counter; otherwise SessionData must report that a
			// request is due.
			if (valueExchange || sessionData.TimeForAdToPlay) {
				requestAdPlayValueExchange = valueExchange;
				RequestAdPlayCallback = callback;

				// Consumes the due request: plays resets to 0 and the first ad counts as played.
				// Value-exchange plays leave the counter alone.
				if (!valueExchange) {
					sessionData.IncrementRequests ();
				}

				chooseAnotherAd = true;

				int loops = 0;

				// Random pick without repeats within a round: each index tried is recorded in
				// hasThisAdPlayed, and the set is cleared once it holds every index.
				while (chooseAnotherAd) {
					if (sessionData.hasThisAdPlayed.Count == entriesInSession.Count) {
						sessionData.hasThisAdPlayed.Clear ();
					}

					int randIndex = UnityEngine.Random.Range (0, entriesInSession.Count);
					// Ends because the set was cleared above when full, so at least one index is
					// free.
					while (sessionData.hasThisAdPlayed.Contains (randIndex)) {
						randIndex = UnityEngine.Random.Range (0, entriesInSession.Count);
					}

					nextAdToPlay = entriesInSession [randIndex];

					// Entries not yet downloaded are skipped but still recorded. Example: with 3
					// entries and none downloaded, picks 1 to 3 fill the set, the 4th pass clears
					// it, loops reaches 4 > 3 and the method returns false.
					if (!nextAdToPlay.isDownloaded) {
						loops++;

						chooseAnotherAd = true;

						if (loops > entriesInSession.Count) {
							chooseAnotherAd = false;
							return false;
						}
					} else {
						chooseAnotherAd = false;
					}

					sessionData.hasThisAdPlayed.Add (randIndex);
				}

				// Marks playback as started, with nextAdToPlay holding the chosen entry.
				isPlayingAD = true;

				return true;
			} else {
				// Counts the request toward the next ad and reports a skip. Example: with
				// firstAdPlay 2, requests 1 and 2 skip (plays becomes 1, then 2) and request 3
				// plays.
				sessionData.IncrementRequests ();
				CoroutineHelper.StartCoroutine (SendAdSkip (varssServer + "api/ad/skip"));
				return false;
			}
		}

		IEnumerator SendAdSkip (string URL1)
		{
			WWWForm form = new WWWForm ();
			form.AddField ("sessionID", sessionData.sessionID);
			form.AddField ("campaignID", nextAdToPlay == null ? "0" : nextAdToPlay.id);
			form.AddField ("viewerID", initdata.viewerID);
			form.AddField ("isDevEnabled", isDevMode ? "true" : "false");

			using (UnityWebRequest webRequest = UnityWebRequest.Post (URL1, form)) {
				webRequest.Send ();
				while (!webRequest.isDone && !webRequest.downloadHandler.isDone) {
					yield return null;
				}

				if (!string.IsNullOrEmpty (webRequest.error) || webRequest.responseCode != 200) {
					yield break;
				}
			}
		}

		public bool WillAdPlay (bool incrementAdPlay = false)
		{
			// The due state is read before the optional increment, so the result describes this
			// request.
			bool timeForAdToPlay = sessionData.TimeForAdToPlay;

			if (incrementAdPlay) {
				sessionData.IncrementRequests ();
			}

			return timeForAdToPlay;
		}

		public void AdPlay ()
		{
			CoroutineHelper.StartCoroutine (SendPlayData ());
		}

		IEnumerator SendPlayData ()
		{
			WWWForm form = new WWWForm ();
			form.AddField ("sessionID", sessionData.sessionID);
			form.AddField ("campaignID", nextAdToPlay == null ? "0" : nextAdToPlay.id);
			form.AddField ("viewerID", initdata.viewerID);
			form.AddField ("isDevEnabled", isDevMode ? "true" : "false");

			using (UnityWebRequest webRequest = UnityWebRequest.Post (varssServer + "api/ad/play", form)) {
				webRequest.Send ();
				while (!webRequest.isDone && !webRequest.downloadHandler.isDone) {
					yield return null;
				}

				if (!string.IsNullOrEmpty (webRequest.error) || webRequest.responseCode != 200) {
					yield break;
				}

				if (!string.IsNullOrEmpty (webRequest.downloadHandler.text)) {
					var json = SimpleJSON.JSON.Parse (webRequest.downloadHandler.text);
					// Kept for the later completion and close reports; an empty reply body leaves
					// the previous value.
					playTimeUnixEpoch = json ["startTime"].AsDouble;
				}
			}
		}

		public void AdCompleted ()
		{
			CoroutineHelper.StartCoroutine (SendAdCompleted (varssServer + "ad/play/complete"));
		}

		IEnumerator SendAdCompleted (string URL1)
		{
			WWWForm form = new WWWForm ();
			form.AddField ("sessionID", sessionData.sessionID);
			form.AddField ("campaignID", nextAdToPlay == null ? "0" : nextAdToPlay.id);
			form.AddField ("viewerID", initdata.viewerID);
			form.AddField ("startTime", ((long)playTimeUnixEpoch).ToString ());
			form.AddField ("isDevEnabled", isDevMode ? "true" : "false");

			using (UnityWebRequest webRequest = UnityWebRequest.Post (URL1, form)) {
				webRequest.Send ();
				while (!webRequest.isDone && !webRequest.downloadHandler.isDone) {
					yield return null;
				}

				if (!string.IsNullOrEmpty (webRequest.error) || webRequest.responseCode != 200) {
					yield break;
				}
			}
		}


		/// <summary>
		/// Mutable struct held in a field: IncrementRequests and the set changes act on the field
		/// itself, whereas a copy in a local would leave the session unchanged.
		/// </summary>
		public struct SessionData {
			public string sessionID;
			public int plays;
			public bool firstAdHasPlayed;
			public int firstAdPlay;
			public int nextAdPlay;

			public HashSet<int> hasThisAdPlayed;

			/// <summary>
			/// Before the first ad the threshold is firstAdPlay, and after it nextAdPlay.
			/// </summary>
			public bool TimeForAdToPlay {
				get {
					if (firstAdHasPlayed) {
						return plays >= nextAdPlay;
					} else {
						return plays >= firstAdPlay;
					}
				}
			}

			public void IncrementRequests ()
			{
				// A due request resets the counter; otherwise it grows by one. Example: with
				// nextAdPlay 3, three skipped requests raise plays to 3, and the fourth request is
				// due and resets it to 0.
				if (TimeForAdToPlay) {
					plays = 0;
					firstAdHasPlayed = true;
				} else {
					plays++;
				}
			}
		}

		/// <summary>
		/// Launch form values; viewerID stays null until Initialize sets it to the advertising id
		/// or to "0".
		/// </summary>
		struct InitData {
			public string OSType;
			public string SDKVersion;
			public string viewerID;
			public string appID;

			public InitData (string aID) {
				OSType = Application.platform.ToString ();
				SDKVersion = "1.0";
				viewerID = null;
				appID = aID;
			}
		}

		/// <summary>
		/// One camera sample taken by the stage controller: v0 the local position, v1 the forward
		/// direction, time in milliseconds since the Unix epoch; index is not sent.
		/// </summary>
		public struct EyeTrackData
		{
			public int index;
			public Vector3 v0;
			public Vector3 v1;
			public double time;
		}

		public void AdEnd(EyeTrackData[] eyeTrackData)
		{
			CoroutineHelper.StartCoroutine(SendAdClose(varssServer + "api/ad/close", eyeTrackData));
		}

		IEnumerator SendAdClose(string URL1, EyeTrackData[] eyeTrackData)
		{
			WWWForm form = new WWWForm();
			form.AddField("sessionID", sessionData.sessionID);
			form.AddField("campaignID", nextAdToPlay == null ? "0" : nextAdToPlay.id);
			form.AddField("viewerID", initdata.viewerID);
			form.AddField("startTime", ((long)playTimeUnixEpoch).ToString());
			form.AddField("isDevEnabled", isDevMode ? "true" : "false");

			// Each sample becomes "v0,v1,time" using Vector3's default text, and samples are
			// joined with '|'. A null array sends the text "null", and an empty one sends an empty
			// string.
			if (eyeTrackData != null)
			{
				List<string> list = new List<string>();
				for (int i = 0; i < eyeTrackData.Length; ++i)
				{
					EyeTrackData eye = eyeTrackData[i];

					list.Add(eye.v0 + "," + eye.v1 + "," + eye.time);
				}
				form.AddField("eyeTrackingData", string.Join("|", list.ToArray()));
			}
			else
			{
				form.AddField("eyeTrackingData", "null");
			}

			using (UnityWebRequest webRequest = UnityWebRequest.Post(URL1, form))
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
}
