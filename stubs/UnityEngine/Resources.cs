// Stand-in for the Unity engine: Resources read from 001_BonusWheels/Resources (text assets, plain view files, blank art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	/// <summary>
	/// Assets come from files under Root: view files are built through ViewFile, text files become
	/// TextAssets or JSON-filled ScriptableObjects, and results are cached by path and type. Unlike
	/// Unity, which returns null for a missing asset, a missing ScriptableObject, or a concrete
	/// engine type other than Object, GameObject or TextAsset, becomes a blank object named after
	/// the path.
	/// </summary>
	public sealed class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv" };

		public static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		static string FindFile(string path, params string[] extensions)
		{
			foreach (string ext in extensions)
			{
				string file = Path.Combine(Root, path + ext);
				if (File.Exists(file))
					return file;
			}
			return null;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.FullName;
			Object asset;
			if (loaded.TryGetValue(key, out asset) && asset)
				return asset;
			asset = LoadFresh(path, type);
			if (asset != null)
				loaded[key] = asset;
			return asset;
		}

		static Object LoadFresh(string path, Type type)
		{
			string view = FindFile(path, ".view");
			if (view != null && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
			{
				GameObject template = World.AsTemplate(() => ViewFile.Build(File.ReadAllLines(view), Path.GetFileName(path)));
				return type == typeof(Object) || type == typeof(GameObject) ? template : template.GetComponent(type);
			}
			string text = FindFile(path, textExtensions);
			if (text != null && (type == typeof(Object) || type == typeof(TextAsset)))
				return new TextAsset(File.ReadAllText(text)) { name = Path.GetFileName(path) };
			if (text != null && typeof(ScriptableObject).IsAssignableFrom(type))
			{
				ScriptableObject data = (ScriptableObject)FromJson(System.Text.Json.JsonDocument.Parse(File.ReadAllText(text)).RootElement, type);
				data.name = Path.GetFileName(path);
				Cloner.FillData(data);
				return data;
			}
			return Placeholder(type, Path.GetFileName(path));
		}

		// Data as the engine stores it: public and [SerializeField] fields, made without running a constructor.
		static object FromJson(System.Text.Json.JsonElement e, Type type)
		{
			if (e.ValueKind == System.Text.Json.JsonValueKind.Null)
				return null;
			if (type == typeof(string))
				return e.ToString();
			if (typeof(Object).IsAssignableFrom(type) && e.ValueKind == System.Text.Json.JsonValueKind.String)
				return Load(e.GetString(), type);
			if (type.IsEnum)
				return e.ValueKind == System.Text.Json.JsonValueKind.String ? Enum.Parse(type, e.GetString()) : Enum.ToObject(type, e.GetInt32());
			if (type.IsPrimitive || type == typeof(decimal))
				return Convert.ChangeType(e.ToString(), type, System.Globalization.CultureInfo.InvariantCulture);
			if (type.IsArray)
			{
				Array array = Array.CreateInstance(type.GetElementType(), e.GetArrayLength());
				int i = 0;
				foreach (System.Text.Json.JsonElement item in e.EnumerateArray())
					array.SetValue(FromJson(item, type.GetElementType()), i++);
				return array;
			}
			object o = typeof(ScriptableObject).IsAssignableFrom(type) ? Activator.CreateInstance(type) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			for (Type t = type; t != null && t != typeof(ScriptableObject); t = t.BaseType)
				foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
					if ((f.IsPublic && !f.IsNotSerialized || f.IsDefined(typeof(SerializeField), false)) && e.TryGetProperty(f.Name, out System.Text.Json.JsonElement v))
						f.SetValue(o, FromJson(v, f.FieldType));
			return o;
		}

		// Art that no file holds: a blank object of the engine's or the widget plugin's type, named after the path.
		internal static Object Placeholder(Type type, string name)
		{
			if ((type.Assembly != typeof(Object).Assembly && !typeof(ScriptableObject).IsAssignableFrom(type)) || type.IsAbstract
				|| type == typeof(Object) || type == typeof(GameObject) || type == typeof(TextAsset))
				return null;
			if (typeof(Component).IsAssignableFrom(type))
				return World.AsTemplate(() => new GameObject(name)).AddComponent(type);
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.name = name;
			Cloner.FillData(blank);
			return blank;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = Path.Combine(Root, path);
			if (!Directory.Exists(folder))
				return new T[0];
			return Directory.GetFiles(folder).Select(f => Path.GetFileNameWithoutExtension(f)).Distinct()
				.Select(n => Load<T>(Path.Combine(path, n))).Where(a => a != null).ToArray();
		}

		/// <summary>
		/// Loads at once, so the request is already done, unlike Unity's background load.
		/// </summary>
		public static ResourceRequest LoadAsync(string path)
		{
			return new ResourceRequest { asset = Load(path), isDone = true };
		}

		/// <summary>
		/// Unloads nothing, unlike Unity; it only returns a finished operation.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { isDone = true };
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			return World.FindComponents(typeof(T), true).Cast<T>().ToArray();
		}
	}
}
