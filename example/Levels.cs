// The level table: each level's objects, with placeholder textures and styles named after their field.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Levels
{
	public static void Register()
	{
		if (Engine.Levels.Count > 0) return;
		Add("Login", () => Add<LoginForm>(new GameObject("LoginForm")));
		Add("Registration", () => Add<RegistrationMenu>(new GameObject("RegistrationMenu")));
		Add("Scoreboard", () => Add<Scoreboard>(new GameObject("Scoreboard"), s => s.scoreboard = new Texture2D(560, 420) { name = "scoreboard" }));
		Add("MainMenu", MainMenu);
		Add("TownChooser", () => Add<SelectTown>(new GameObject("SelectTown"), s => s.towns = Textures("town", 2)));
		Add("Hangar", Hangar);
	}

	static void Add(string name, Action build) { Engine.Levels.Add((name, build)); }

	/// <summary>Adds the script and fills each of its empty texture and style fields with a placeholder named after the field.</summary>
	public static T Add<T>(GameObject go, Action<T> set = null) where T : Component, new()
	{
		var c = go.AddComponent<T>();
		foreach (var f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(c) == null))
		{
			if (f.FieldType == typeof(Texture) || f.FieldType == typeof(Texture2D))
				f.SetValue(c, new Texture2D(256, 256) { name = f.Name });
			else if (f.FieldType == typeof(GUIStyle))
			{
				var style = new GUIStyle { name = f.Name };
				if (f.Name.StartsWith("textBox")) style.normal.background = new Texture2D(300, 60) { name = f.Name + "Background" };
				f.SetValue(c, style);
			}
		}
		set?.Invoke(c);
		return c;
	}

	public static Texture[] Textures(string name, int count)
	{
		return Enumerable.Range(0, count).Select(i => (Texture)new Texture2D(256, 256) { name = name + i }).ToArray();
	}

	static GameObject Obj(string name, Vector3 position, Transform parent = null)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	static AudioClip Clip(string name, float length) { return new AudioClip { name = name, length = length }; }

	static void Music()
	{
		var go = new GameObject("Music");
		Add<AudioSource>(go, a => { a.clip = Clip("music", 120); a.loop = true; });
		Add<Music>(go);
	}

	static Camera MainCamera(Vector3 position)
	{
		var camera = Add<Camera>(Obj("Main Camera", position));
		camera.tag = "MainCamera";
		return camera;
	}

	static void MainMenu()
	{
		var menu = new GameObject("MainMenu");
		Add<MainMenu>(menu);
		Add<BackButton>(menu);
		Add<TurnOnOff>(menu);
		Music();
	}

	static void Hangar()
	{
		var planes = new GameObject("Hangar");
		var animation = Add<Animation>(planes);
		foreach (var clip in new[] { "one_two", "two_three", "one_three" }) animation.AddClip(clip, 1);
		Add<SelectPlane>(planes);
		var plane = Obj("Pitts Special", new Vector3(3, 0, 4));
		Add<CameraHangar>(MainCamera(new Vector3(0, 2, -8)).gameObject, c => c.target = plane.transform);
	}
}
