using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's commands, one a line: wait S, tap NAME, hold NAME S, key KEY, show.
/// </summary>
public static class Player
{
	public static void Execute(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string name = words.Length > 1 ? string.Join(" ", words.Skip(1)) : null;
		switch (words[0])
		{
			case "wait":
				EngineHost.Run(Seconds(words[1]));
				break;
			case "tap":
				Touch(name, 0);
				break;
			case "hold":
				Touch(string.Join(" ", words.Skip(1).Take(words.Length - 2)), Seconds(words[words.Length - 1]));
				break;
			case "key":
				EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				EngineHost.Frame();
				break;
			case "show":
				Show();
				break;
			default:
				EngineHost.print("unknown command: " + line);
				break;
		}
	}

	static float Seconds(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	/// <summary>A touch on the object, where a camera sees it (last camera first), held for the seconds given.</summary>
	static void Touch(string name, float seconds)
	{
		GameObject target = GameObject.Find(name);
		if (target == null) { EngineHost.print("no object " + name); return; }
		Vector3 point = target.collider != null ? target.collider.bounds.center : target.transform.position;
		foreach (Camera camera in Camera.allCameras.Reverse())
		{
			Vector3 screen = camera.WorldToScreenPoint(point);
			if (screen.x < 0 || screen.x > Screen.width || screen.y < 0 || screen.y > Screen.height || screen.z < 0) continue;
			EngineHost.Touch(screen);
			EngineHost.Frame();
			if (seconds > 0) EngineHost.Run(seconds);
			EngineHost.ReleaseTouch();
			EngineHost.Frame();
			return;
		}
		EngineHost.print("no camera sees " + name);
	}

	/// <summary>The scene, each object shown with its text, sprite or inset, each body where it is and faces, and the clips heard.</summary>
	public static void Show()
	{
		EngineHost.print("scene " + Application.loadedLevelName);
		foreach (GameObject go in EngineHost.Objects)
		{
			string seen = Seen(go);
			if (go.rigidbody != null)
				seen = (string.IsNullOrEmpty(seen) ? ": " : seen + " ") + "at " + go.transform.position
					+ " heading " + Mathf.RoundToInt(go.transform.eulerAngles.y) % 360;
			if (seen != null) EngineHost.print("  " + go.name + seen);
		}
		var heard = EngineHost.Objects.SelectMany(go => go.GetComponents<AudioSource>())
			.Where(s => s.enabled && !s.mute && s.volume > 0).SelectMany(s => s.Sounding()).Select(c => c.name);
		EngineHost.print("  playing: " + string.Join(", ", heard));
	}

	/// <summary>What is shown of the object: ": " and its text, sprite or inset, "" for a plain renderer, null if nothing.</summary>
	static string Seen(GameObject go)
	{
		Renderer renderer = go.renderer;
		GUIText guiText = go.guiText;
		GUITexture guiTexture = go.guiTexture;
		Text text = go.GetComponent<Text>();
		TextMesh textMesh = go.GetComponent<TextMesh>();
		if (text != null && text.enabled) return ": " + text.text;
		if (guiText != null && guiText.enabled) return ": " + guiText.text;
		if (guiTexture != null && guiTexture.enabled) return ": inset " + guiTexture.pixelInset.width;
		if (renderer == null || !renderer.enabled) return null;
		if (textMesh != null) return ": " + textMesh.text;
		if (renderer is SpriteRenderer && ((SpriteRenderer)renderer).sprite != null) return ": sprite " + ((SpriteRenderer)renderer).sprite.name;
		return "";
	}
}
