// Stand-in for the game engine: Resources, JsonUtility, PlayerPrefs, Debug and Application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	/// <summary>Reads the Resources folder copied next to the build output.</summary>
	public static class Resources
	{
		static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>A text file gives a TextAsset, any other file a Sprite; null when missing.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Files(Path.GetDirectoryName(path)).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
			return file == null ? null : Read(file, systemTypeInstance);
		}

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		/// <summary>Every file of a folder, in name order.</summary>
		public static T[] LoadAll<T>(string path) where T : Object => Files(path).Select(f => (T)Read(f, typeof(T))).ToArray();

		static readonly Dictionary<string, string[]> listed = new Dictionary<string, string[]>();

		/// <summary>A folder's files in name order, listed once.</summary>
		static string[] Files(string folder)
		{
			if (!listed.TryGetValue(folder, out string[] files))
			{
				string dir = Path.Combine(root, folder);
				listed[folder] = files = Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).ToArray() : new string[0];
			}
			return files;
		}

		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>Each file is read once; later loads give the same asset.</summary>
		static Object Read(string file, Type type)
		{
			if (!loaded.TryGetValue(file, out Object asset))
				loaded[file] = asset = type == typeof(TextAsset)
					? new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) }
					: new Sprite(Path.GetFileNameWithoutExtension(file));
			return asset;
		}
	}

	/// <summary>Hands on to System.Text.Json, with public fields.</summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
	}

	/// <summary>
	/// One flat JSON object of key to value, kept in playerprefs.json in the working folder or in the
	/// file that the PLAYERPREFS environment variable names, written on every change.
	/// </summary>
	public static class PlayerPrefs
	{
		static JsonObject prefs;
		static string File => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.json";
		static JsonObject Prefs => prefs ??= System.IO.File.Exists(File) ? JsonNode.Parse(System.IO.File.ReadAllText(File)).AsObject() : new JsonObject();

		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static float GetFloat(string key) => Prefs[key]?.GetValue<float>() ?? 0f;
		public static string GetString(string key) => Prefs[key]?.GetValue<string>() ?? "";
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);

		public static void DeleteAll()
		{
			prefs = new JsonObject();
			Save();
		}

		static void Set(string key, JsonNode value)
		{
			Prefs[key] = value;
			Save();
		}

		static void Save() => System.IO.File.WriteAllText(File, Prefs.ToJsonString());
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}

	public static class Application
	{
		/// <summary>The host decides what quitting means.</summary>
		public static event Action quitting;
		public static void Quit() => quitting?.Invoke();
	}
}
