// The short example that does Unity's part: it makes the main scene's root object and runs the
// frames. Commands, one a line on standard input:
//   wait SECONDS                 run frames of 1/60 s
//   tap Type.field[.field...]    click the Button (or flip the Toggle) that the field path of the
//                                live component of that class leads to
//   key KEYCODE                  press a key for one frame (Escape is the back button)
//   drag FROM TO                 drag the object that field path FROM leads to onto the one TO leads
//                                to, as the EventSystem does (begin, drag, drop on TO, end)
//   quit                         the player leaves the game (it hears it lose focus, and saves)
// In a field path, a part that is a number picks that element of a list or array.
// After each command it prints the current state and the open views.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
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
					case "drag":
						string[] paths = words[1].Split(' ', StringSplitOptions.RemoveEmptyEntries);
						if (paths.Length != 2)
						{
							throw new Exception("drag needs FROM and TO");
						}
						drag(paths[0], paths[1]);
						Engine.step();
						break;
					case "key":
						Input.press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
						Engine.step();
						break;
					case "quit":
						Engine.quit();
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
		Engine.quit();
	}

	// The object that a field path of a live component leads to; a part that is a number picks that
	// element of a list or array.
	private static object resolve(string p_path)
	{
		string[] parts = p_path.Split('.');
		object target = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == parts[0]);
		if (target == null)
		{
			throw new Exception("no live " + parts[0]);
		}
		foreach (string name in parts.Skip(1))
		{
			if (target == null)
			{
				throw new Exception(p_path + " runs into null before " + name);
			}
			if (int.TryParse(name, out int index))
			{
				IList list = target as IList;
				if (list == null)
				{
					throw new Exception(target.GetType().Name + " is no list or array");
				}
				if (index < 0 || index >= list.Count)
				{
					throw new Exception("no element " + index + " in " + p_path + " (" + list.Count + " elements)");
				}
				target = list[index];
				continue;
			}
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
		return target;
	}

	private static void tap(string p_path)
	{
		object target = resolve(p_path);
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

	// The GameObject of the Component or GameObject that a field path leads to; a finger reaches only
	// what is shown.
	private static GameObject resolveGameObject(string p_path)
	{
		object target = resolve(p_path);
		GameObject gameObject = target is Component component ? component.gameObject : target as GameObject;
		if (gameObject == null)
		{
			throw new Exception(p_path + " is no Component or GameObject");
		}
		if (!gameObject.activeInHierarchy)
		{
			throw new Exception(p_path + " is hidden");
		}
		return gameObject;
	}

	private static void drag(string p_from, string p_to)
	{
		GameObject from = resolveGameObject(p_from);
		GameObject to = resolveGameObject(p_to);
		PointerEventData eventData = new PointerEventData(EventSystem.current);
		eventData.position = to.transform.position;
		foreach (IBeginDragHandler handler in from.GetComponents<IBeginDragHandler>())
		{
			handler.OnBeginDrag(eventData);
		}
		foreach (IDragHandler handler in from.GetComponents<IDragHandler>())
		{
			handler.OnDrag(eventData);
		}
		foreach (IDropHandler handler in to.GetComponents<IDropHandler>())
		{
			handler.OnDrop(eventData);
		}
		foreach (IEndDragHandler handler in from.GetComponents<IEndDragHandler>())
		{
			handler.OnEndDrag(eventData);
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
