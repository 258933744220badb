/*
 * Helpers that create each directory above a file path, accepting either slash style, and read an
 * assembly's embedded resource into a byte array.
 */
using System;
using System.IO;
using System.Reflection;

namespace DrasaNia.Framework
{
	public static class IOHelper
	{
		/// <summary>
		/// 验证文件夹是否存在(按指定的分隔符，默认为'/')，不存在则自动创建
		/// </summary>
		public static void ValidatePath (string dataPath)
		{
			ValidatePath (dataPath, '/');
		}

		/// <summary>
		/// 验证文件夹是否存在(按指定的分隔符)，不存在则自动创建
		/// </summary>
		/// <param name="dataPath"></param>
		/// <param name="splitor"></param>
		public static void ValidatePath (string dataPath, char splitor)
		{
			// Any failure is swallowed, so callers get no sign that a directory was not created.
			try {
				dataPath = dataPath.Replace ('\\', '/');

				string[] topDir = dataPath.Split ('/');
				dataPath = string.Empty;
				// The last segment is taken as a file name and never created: "data/logs/a.txt"
				// creates "data/" then "data/logs/", so a directory path must end with a
				// separator.
				for (int i = 0; i < topDir.Length - 1; i++) {
					dataPath += topDir [i] + splitor;
					if (!Directory.Exists (dataPath))
						Directory.CreateDirectory (dataPath);
				}
			} catch {
			}
		}

		/// <summary>
		/// 读取Program中嵌入式资源文件信息（ConfigFile）
		/// </summary>
		/// <param name="assembly"></param>
		/// <param name="resourceName"></param>
		/// <returns></returns>
		public static byte[] GetResource (this Assembly assembly, string resourceName)
		{
			using (Stream stream = assembly.GetManifestResourceStream (resourceName)) {
				// Returns null when no resource has that name.
				if (stream == null) {
					return null;
				}
				byte[] buffer = new byte[stream.Length];
				stream.Read (buffer, 0, Convert.ToInt32 (stream.Length));
				return buffer;
			}
		}
	}
}
