using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Pictures kept on disk by URL: one PNG per key under persistentDataPath/cache, named by the key's
/// MD5, so they survive app restarts.
/// </summary>
public class SHCache {
	private static string pathForKey(string key)
	{
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(key));
		StringBuilder name = new StringBuilder();
		foreach (byte b in hash) {
			name.Append(b.ToString("x2"));
		}
		return Path.Combine(Path.Combine(Application.persistentDataPath, "cache"), name.ToString() + ".png");
	}

	public static bool isFileExist(string key)
	{
		return File.Exists(pathForKey(key));
	}

	/// <summary>
	/// A new texture the caller owns; width and height are its size until the PNG is loaded into it.
	/// </summary>
	public static Texture2D textureForKey(string key, int width, int height)
	{
		Texture2D texture = new Texture2D(width, height);
		texture.LoadImage(File.ReadAllBytes(pathForKey(key)));
		return texture;
	}

	public static void cacheTexture(Texture2D texture, string key)
	{
		string path = pathForKey(key);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, texture.EncodeToPNG());
	}
}
