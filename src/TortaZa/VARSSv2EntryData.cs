using System;
using UnityEngine;
using SimpleJSON;

namespace TortaZa
{
	/// <summary>
	/// One campaign of the server's launch answer and where its video is cached.
	/// </summary>
	[Serializable]
	public class VARSSv2EntryData {
		public enum VARSSADUnitType {
			Standard2D,
			Standard360,
			Standard360Enhanced
		}

		public string id;
		public string videoURL;
		public bool isDownloaded;
		public VARSSADUnitType adType;
		/// <summary>
		/// Seconds of countdown before the ad may be left; -1 shows none.
		/// </summary>
		public int displayRate = -1;

		public static VARSSv2EntryData CreateFromServerJSON (JSONNode node)
		{
			VARSSv2EntryData entry = new VARSSv2EntryData ();
			entry.id = node ["id"].Value;
			entry.videoURL = node ["videoURL"].Value;
			entry.adType = (VARSSADUnitType)Enum.Parse (typeof(VARSSADUnitType), node ["adType"].Value);
			entry.displayRate = node ["displayRate"].AsInt;
			return entry;
		}

		public static string GetVarssPathLocation ()
		{
			return Application.persistentDataPath + "/" + VARSSv2.subdirectory;
		}

		/// <summary>
		/// The cached video, spelled as Directory.GetFiles gives it.
		/// </summary>
		public string GetVarssFileLocation ()
		{
			return GetVarssPathLocation () + "/" + id + ".mp4";
		}

		/// <summary>
		/// The address the video player loads.
		/// </summary>
		public string GetVideoFileLocation ()
		{
			return "file://" + GetVarssFileLocation ();
		}
	}
}
