// Stand-in for the Infinite Pickers add-on for NGUI. An IPCycler holds a row of slot objects (its
// children, top to bottom); the pickers on it or above it put a widget on each slot and show their
// values there, the picked value on the centre slot. Values wrap around. Scrolling the cycler by some
// slots (a player's drag) moves every picker above it and runs their onPickerValueChange delegates.
using System.Collections.Generic;
using UnityEngine;

public class IPCycler : MonoBehaviour
{
    // Gap between two slots' widgets.
    public float spacing = 10f;

    private float _trueSpacing;

    public int CenterIndex
    {
        get { return transform.childCount / 2; }
    }

    // Keeps count slot objects under the cycler.
    public void RebuildTransforms(int count)
    {
        while (transform.childCount > count)
        {
            Transform extra = transform.GetChild(transform.childCount - 1);
            extra.parent = null;
            Destroy(extra.gameObject);
        }
        while (transform.childCount < count)
        {
            GameObject slot = new GameObject();
            slot.transform.parent = transform;
            slot.transform.localScale = Vector3.one;
        }
    }

    // Names the slots by place and lays them out by spacing, as the editor does.
    public void EditorInit()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).name = i.ToString();
        }
        Layout(spacing);
    }

    // The distance between slot centres: the tallest widget on a slot plus spacing.
    public void UpdateTrueSpacing()
    {
        float tallest = 0f;
        for (int i = 0; i < transform.childCount; i++)
        {
            foreach (UIWidget widget in transform.GetChild(i).GetComponents<UIWidget>())
            {
                tallest = Mathf.Max(tallest, widget.height);
            }
        }
        _trueSpacing = tallest + spacing;
    }

    // Lays the slots out by the true spacing, the centre slot at the cycler's origin.
    public void Init()
    {
        Layout(_trueSpacing > 0f ? _trueSpacing : spacing);
    }

    // A drag by a number of slots (positive: on to later values).
    public void ScrollBy(int slots)
    {
        SendMessageUpwards("ShiftPicker", slots, SendMessageOptions.DontRequireReceiver);
    }

    // NGUI's drag on the cycler: upwards by delta.y pixels scrolls on by that many slot heights.
    void OnDrag(Vector2 delta)
    {
        ScrollBy(Mathf.RoundToInt(delta.y / (_trueSpacing > 0f ? _trueSpacing : spacing)));
    }

    private void Layout(float step)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).localPosition = new Vector3(0f, (CenterIndex - i) * step, 0f);
        }
    }
}

public abstract class IPPickerBase : MonoBehaviour
{
    public IPCycler cycler;
    public List<EventDelegate> onPickerValueChange = new List<EventDelegate>();

    private int _index;
    private bool _built;

    protected abstract int Count { get; }
    protected abstract int InitIndex { get; }
    protected abstract UIWidget WidgetOn(GameObject slot);
    protected abstract void Show(UIWidget widget, int index);

    void Start()
    {
        if (!_built)
        {
            RebuildWidgets();
        }
    }

    // Back to the initial value, with the widgets refilled.
    public void RebuildWidgets()
    {
        if (cycler == null)
        {
            cycler = GetComponentInChildren<IPCycler>();
        }
        _built = true;
        _index = Wrap(InitIndex);
        ShowAll();
    }

    public UIWidget GetCenterWidget()
    {
        if (!_built)
        {
            RebuildWidgets();
        }
        Transform slots = cycler.transform;
        return slots.childCount > 0 ? WidgetOn(slots.GetChild(cycler.CenterIndex).gameObject) : null;
    }

    void ShiftPicker(int slots)
    {
        if (!_built)
        {
            RebuildWidgets();
        }
        _index = Wrap(_index + slots);
        ShowAll();
        EventDelegate.Execute(onPickerValueChange);
    }

    private void ShowAll()
    {
        Transform slots = cycler.transform;
        for (int i = 0; i < slots.childCount; i++)
        {
            Show(WidgetOn(slots.GetChild(i).gameObject), Wrap(_index + i - cycler.CenterIndex));
        }
    }

    private int Wrap(int index)
    {
        int count = Count;
        return count > 0 ? ((index % count) + count) % count : 0;
    }
}

// Picks a whole number from min to max; its slots show UILabels.
public class IPNumberPicker : IPPickerBase
{
    public int min;
    public int max = 9;
    public int initValue;

    protected override int Count
    {
        get { return max - min + 1; }
    }

    protected override int InitIndex
    {
        get { return initValue - min; }
    }

    protected override UIWidget WidgetOn(GameObject slot)
    {
        UILabel label = slot.GetComponent<UILabel>();
        return label != null ? label : slot.AddComponent<UILabel>();
    }

    protected override void Show(UIWidget widget, int index)
    {
        ((UILabel)widget).text = (min + index).ToString();
    }
}

// Picks one of spriteNames; its slots show UISprites.
public class IPSpritePicker : IPPickerBase
{
    public List<string> spriteNames = new List<string>();
    public int initIndex;

    protected override int Count
    {
        get { return spriteNames.Count; }
    }

    protected override int InitIndex
    {
        get { return initIndex; }
    }

    protected override UIWidget WidgetOn(GameObject slot)
    {
        UISprite sprite = slot.GetComponent<UISprite>();
        return sprite != null ? sprite : slot.AddComponent<UISprite>();
    }

    protected override void Show(UIWidget widget, int index)
    {
        ((UISprite)widget).spriteName = spriteNames.Count > 0 ? spriteNames[index] : null;
    }
}
