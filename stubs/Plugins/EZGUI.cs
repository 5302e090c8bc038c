// Stand-in for the EZGUI controls that the scripts use: SpriteText, UIButton, UISlider, UIScrollList
// and their list items, with EZGUI's delegates. A tap sends the input delegates PRESS then RELEASE,
// then the value-changed delegates, then invokes methodToInvoke on scriptWithMethodToInvoke. A
// button held down sends NO_CHANGE each frame until it is released.
using System.Collections.Generic;
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE }
	public INPUT_EVENT evt;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZValueChangedDelegate(IUIObject obj);

public interface IUIObject
{
	GameObject gameObject { get; }
	Transform transform { get; }
}

public interface IUIListObject : IUIObject { }

public class SpriteText : MonoBehaviour
{
	public string Text { get; set; } = string.Empty;
}

/// <summary>What the controls share: their input and value-changed delegates.</summary>
public abstract class ControlBase : MonoBehaviour, IUIObject
{
	EZInputDelegate inputDelegates;
	EZValueChangedDelegate changeDelegates;

	public void AddInputDelegate(EZInputDelegate del) { inputDelegates += del; }
	public void AddValueChangedDelegate(EZValueChangedDelegate del) { changeDelegates += del; }

	protected void SendInput(POINTER_INFO.INPUT_EVENT evt)
	{
		POINTER_INFO ptr = new POINTER_INFO { evt = evt };
		if (inputDelegates != null) inputDelegates(ref ptr);
	}
	protected void SendValueChanged() { if (changeDelegates != null) changeDelegates(this); }
}

public class UIButton : ControlBase
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = string.Empty;
	public Color color = Color.white;

	public void SetColor(Color c) { color = c; }

	bool held;

	public void Press() { held = true; SendInput(POINTER_INFO.INPUT_EVENT.PRESS); }
	public void Release() { held = false; SendInput(POINTER_INFO.INPUT_EVENT.RELEASE); }
	void Update() { if (held) SendInput(POINTER_INFO.INPUT_EVENT.NO_CHANGE); }
	public void Tap()
	{
		Press();
		Release();
		SendValueChanged();
		if (scriptWithMethodToInvoke && methodToInvoke != string.Empty)
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0);
	}
}

public class UISlider : ControlBase
{
	public float Value;

	public void Slide(float value)
	{
		SendInput(POINTER_INFO.INPUT_EVENT.PRESS);
		Value = Mathf.Clamp01(value);
		SendValueChanged();
		SendInput(POINTER_INFO.INPUT_EVENT.RELEASE);
	}
}

/// <summary>An item of a UIScrollList; tapping it selects it in its list.</summary>
public class UIListItem : ControlBase, IUIListObject
{
	internal UIScrollList list;
	public void Tap() { if (list) list.ItemTapped(this); }
}

public class UIScrollList : ControlBase
{
	List<UIListItem> items = new List<UIListItem>();
	public IUIListObject SelectedItem;
	public float ScrollPosition;

	public IUIListObject CreateItem(GameObject prefab) { return CreateItem(prefab, null); }

	/// <summary>Clones the prefab as the list's last item; its SpriteText shows the text.</summary>
	public IUIListObject CreateItem(GameObject prefab, string text)
	{
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.parent = transform;
		go.transform.localPosition = new Vector3(0, -items.Count * 0.3f, 0);
		UIListItem item = go.GetComponent<UIListItem>() ?? go.AddComponent<UIListItem>();
		item.list = this;
		items.Add(item);
		SpriteText[] labels = go.GetComponentsInChildren<SpriteText>();
		if (text != null && labels.Length > 0) labels[0].Text = text;
		return item;
	}

	public void ClearList(bool destroy)
	{
		foreach (UIListItem item in items) if (destroy) Destroy(item.gameObject);
		items.Clear();
		SelectedItem = null;
	}

	public void ScrollListTo(float pos) { ScrollPosition = Mathf.Clamp01(pos); }

	/// <summary>A touch on the list itself.</summary>
	public void Tap()
	{
		SendInput(POINTER_INFO.INPUT_EVENT.PRESS);
		SendInput(POINTER_INFO.INPUT_EVENT.RELEASE);
	}

	internal void ItemTapped(UIListItem item)
	{
		Tap();
		SelectedItem = item;
		SendValueChanged();
	}
}
