namespace TortaZaTools
{
	/// <summary>
	/// Download progress: files still to fetch and the current file's progress (0 to 1). Returning
	/// false stops waiting for the download.
	/// </summary>
	public delegate bool DownloadProgressDelegate (int filesRemaining, float progress);
}
