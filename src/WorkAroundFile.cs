namespace WorkAround.IO
{
	/// <summary>
	/// File access for the tools, writing through the platform's file system.
	/// </summary>
	public static class File
	{
		public static void WriteAllText(string path, string text) {
			System.IO.File.WriteAllText(path, text);
		}
	}
}
