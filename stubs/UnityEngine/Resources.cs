// Stand-in for Unity's Resources: prefabs the host registered, else files in the host's resources
// folder (text as TextAsset, a ScriptableObject type from a JSON file of its public fields).
using System;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Looks first for a host-registered prefab, then for a file under Host.ResourcesPath. Unlike
	/// Unity, a texture request returns a blank 4x4 Texture2D without reading the file, and a
	/// ScriptableObject is filled from JSON.
	/// </summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type type)
		{
			GameObject prefab = Host.LoadPrefab(path);
			if (prefab != null)
			{
				if (type.IsInstanceOfType(prefab))
					return prefab;
				if (typeof(Component).IsAssignableFrom(type))
					return prefab.GetComponent(type);
				return null;
			}
			string file = FindFile(path);
			if (file == null)
				return null;
			Object asset;
			if (typeof(ScriptableObject).IsAssignableFrom(type))
				asset = (Object)JsonSerializer.Deserialize(File.ReadAllText(file), type, new JsonSerializerOptions { IncludeFields = true });
			else if (typeof(Texture).IsAssignableFrom(type))
				asset = new Texture2D(4, 4);
			else if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				byte[] bytes = File.ReadAllBytes(file);
				asset = new TextAsset(Encoding.UTF8.GetString(bytes), bytes);
			}
			else
				return null;
			asset.name = Path.GetFileName(path);
			return asset;
		}

		static string FindFile(string path)
		{
			if (Host.ResourcesPath == null)
				return null;
			string full = Path.Combine(Host.ResourcesPath, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
				return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
				return file;
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { isDone = true };
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return Host.FindObjects(type, true);
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			return (T[])FindObjectsOfTypeAll(typeof(T));
		}
	}
}
