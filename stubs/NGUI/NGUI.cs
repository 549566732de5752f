// Stand-in for the NGUI widgets the scripts use (a UI library that can't be had here): called
// members only. A widget draws nothing; its state is what the scripts and the host read back.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha = 1f;
	public int width = 100;
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}

public class UILabel : UIWidget
{
	public string text = "";
}

/// <summary>A slider from 0 to 1; a new value runs onChange, as a drag would.</summary>
public class UISlider : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float m_value = 1f;

	public float value
	{
		get { return m_value; }
		set
		{
			float v = Mathf.Max(0f, value < 1f ? value : 1f);
			if (v == m_value) return;
			m_value = v;
			EventDelegate.Execute(onChange);
		}
	}
}

/// <summary>A drop-down list; nothing is selected until a value is set.</summary>
public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public string value = string.Empty;
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public bool isEnabled = true;

	/// <summary>The click message the UI camera sends.</summary>
	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}
}

public static class UICamera
{
	/// <summary>-1 is the left mouse button.</summary>
	public static int currentTouchID = -1;
}

public class EventDelegate
{
	readonly Action m_call;
	public EventDelegate(Action call) { m_call = call; }

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.m_call();
	}
}
