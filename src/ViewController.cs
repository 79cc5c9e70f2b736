using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes a view, under its own object, when it is opened and not open already: from its prefab
/// (Prefabs/Views/definition) when there is one. A closed view destroys itself once its close is
/// done. getView returns a view only while it is open.
/// </summary>
public class ViewController : Controller
{
	public float pixelsPerUnit = 100f;
	public float pixelOffset = 0f;
	public Vector2 targetScreenSize = new Vector2(1080f, 1920f);

	private Dictionary<string, View> m_openViews = new Dictionary<string, View>();
	private Dictionary<string, GameObject> m_viewPrefabs = new Dictionary<string, GameObject>();

	public override void initialize()
	{
		base.initialize();
		foreach (GameObject prefab in Resources.LoadAll<GameObject>("Prefabs/Views"))
		{
			m_viewPrefabs[prefab.name] = prefab;
		}
	}

	public T open<T>(string p_viewDefinition) where T : View
	{
		View view = getView<View>(p_viewDefinition);
		if (view == null)
		{
			GameObject prefab;
			GameObject viewObject = m_viewPrefabs.TryGetValue(p_viewDefinition, out prefab) ? Instantiate(prefab) : new GameObject();
			viewObject.name = p_viewDefinition;
			viewObject.transform.SetParent(transform);
			view = viewObject.GetComponent<T>() ?? viewObject.AddComponent<T>();
			view.initialize(m_controller);
			m_openViews[p_viewDefinition] = view;
		}
		view.open();
		return (T)view;
	}

	public void close(string p_viewDefinition)
	{
		View view;
		if (m_openViews.TryGetValue(p_viewDefinition, out view))
		{
			m_openViews.Remove(p_viewDefinition);
			if (view != null)
			{
				view.close();
			}
		}
	}

	public T getView<T>(string p_viewDefinition) where T : View
	{
		View view;
		if (m_openViews.TryGetValue(p_viewDefinition, out view) && view != null)
		{
			return view as T;
		}
		return null;
	}

	private void Update()
	{
		foreach (View view in new List<View>(m_openViews.Values))
		{
			if (view != null)
			{
				view.update(Time.deltaTime);
			}
		}
	}
}
