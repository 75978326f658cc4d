using System.IO;
using UnityEngine.Networking;

namespace TortaZaTools
{
	/// <summary>
	/// Writes a download into a file as it arrives, through the given buffer, and reports how much
	/// of the announced length has come.
	/// </summary>
	public class ToFileDownloadHandler : DownloadHandlerScript {
		FileStream file;
		int contentLength;
		int received;

		public ToFileDownloadHandler (byte[] buffer, string path) : base (buffer)
		{
			file = new FileStream (path, FileMode.Create, FileAccess.Write);
		}

		protected override bool ReceiveData (byte[] data, int dataLength)
		{
			file.Write (data, 0, dataLength);
			received += dataLength;
			return true;
		}

		protected override void ReceiveContentLength (int contentLength)
		{
			this.contentLength = contentLength;
		}

		protected override void CompleteContent ()
		{
			file.Close ();
		}

		protected override float GetProgress ()
		{
			return contentLength > 0 ? (float)received / contentLength : 0f;
		}
	}
}
