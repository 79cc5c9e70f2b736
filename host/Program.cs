// The short example that does Unity's part: it makes the main scene's root object and runs the
// frames. Commands, one a line on standard input:
//   wait SECONDS                 run frames of 1/60 s
//   tap Type.field[.field...]    click the Button (or flip the Toggle) that the field path of the
//                                live component of that class leads to
//   key KEYCODE                  press a key for one frame (Escape is the back button)
//   quit
// After each command it prints the current state and the open views.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		new GameObject("ApplicationController").AddComponent<ApplicationController>();
		Engine.step();
		report();

		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			try
			{
				switch (words[0])
				{
					case "wait":
						Engine.run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
						break;
					case "tap":
						tap(words[1]);
						Engine.step();
						break;
					case "key":
						Input.press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
						Engine.step();
						break;
					case "quit":
						return;
					default:
						Console.WriteLine("unknown command: " + words[0]);
						break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
			report();
		}
	}

	private static void tap(string p_path)
	{
		string[] parts = p_path.Split('.');
		object target = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == parts[0]);
		if (target == null)
		{
			throw new Exception("no live " + parts[0]);
		}
		foreach (string name in parts.Skip(1))
		{
			FieldInfo field = null;
			for (Type type = target.GetType(); type != null && field == null; type = type.BaseType)
			{
				field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			if (field == null)
			{
				throw new Exception("no field " + name + " on " + target.GetType().Name);
			}
			target = field.GetValue(target);
		}
		Selectable control = target as Selectable;
		if (control != null && (!control.gameObject.activeInHierarchy || !control.IsInteractable()))
		{
			throw new Exception(p_path + " is hidden or not interactable");
		}
		if (target is Button button)
		{
			button.onClick.Invoke();
		}
		else if (target is Toggle toggle)
		{
			toggle.isOn = !toggle.isOn;
		}
		else
		{
			throw new Exception(p_path + " is no Button or Toggle");
		}
	}

	private static void report()
	{
		StateController states = UnityEngine.Object.FindObjectOfType<StateController>();
		// The views that ViewController opened sit on the root object; others are parts of views.
		string views = string.Join(", ", UnityEngine.Object.FindObjectsOfType<View>()
			.Where(v => states != null && v.transform.parent == states.transform)
			.Select(v => v.gameObject.name + " (" + v.GetType().Name + ")"));
		Console.WriteLine("> state: " + (states != null ? states.currentState : "none") + "; views: " + views);
	}
}
