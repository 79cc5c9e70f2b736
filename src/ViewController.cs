using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes each view the first time it is opened, under its own object, and keeps it for later opens.
/// getView returns a view only while it is open.
/// </summary>
public class ViewController : Controller
{
	public float pixelsPerUnit = 100f;
	public float pixelOffset = 0f;
	public Vector2 targetScreenSize = new Vector2(1080f, 1920f);

	private Dictionary<string, View> m_views = new Dictionary<string, View>();
	private Dictionary<string, View> m_openViews = new Dictionary<string, View>();

	public T open<T>(string p_viewDefinition) where T : View
	{
		View view;
		if (!m_views.TryGetValue(p_viewDefinition, out view) || view == null)
		{
			GameObject viewObject = new GameObject(p_viewDefinition);
			viewObject.transform.SetParent(transform);
			view = viewObject.AddComponent<T>();
			m_views[p_viewDefinition] = view;
			view.initialize(m_controller);
		}
		view.gameObject.SetActive(true);
		m_openViews[p_viewDefinition] = view;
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
