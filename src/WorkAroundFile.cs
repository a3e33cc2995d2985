namespace WorkAround.IO {

	/// <summary>
	/// File access for platforms whose System.IO.File is not reachable; here it passes straight on.
	/// </summary>
	public static class File {

		public static string ReadAllText(string path) {
			return System.IO.File.ReadAllText(path);
		}

		public static void WriteAllBytes(string path, byte[] bytes) {
			System.IO.File.WriteAllBytes(path, bytes);
		}
	}
}
