// Stand-in for the EZ GUI kit's controls that the game's scripts use. Nothing is drawn: each
// control keeps its text, state or value, and a tap does what the kit's tap would.
using System;
using UnityEngine;

public interface IUIObject
{
}

public delegate void EZValueChangedDelegate(IUIObject obj);

public class SpriteText : MonoBehaviour
{
    public string Text = "";
}

public class UIStateToggleBtn : MonoBehaviour, IUIObject
{
    public string[] states = new string[0];
    public int StateNum;
    public string Text = "";
    private EZValueChangedDelegate changed;

    public string StateName { get { return states[StateNum]; } }

    public void SetToggleState(int state)
    {
        StateNum = state;
    }

    public void SetToggleState(string state)
    {
        int index = Array.IndexOf(states, state);
        if (index >= 0) StateNum = index;
    }

    public void SetValueChangedDelegate(EZValueChangedDelegate del)
    {
        changed = del;
    }

    /// <summary>A tap moves to the next state and calls the delegate.</summary>
    public void Tap()
    {
        StateNum = (StateNum + 1) % states.Length;
        if (changed != null) changed(this);
    }
}

/// <summary>Radio buttons under one parent form a group: one set on clears the others.</summary>
public class UIRadioBtn : MonoBehaviour, IUIObject
{
    public object data;
    private bool on;
    private EZValueChangedDelegate changed;

    public bool Value
    {
        get { return on; }
        set
        {
            if (on == value) return;
            on = value;
            if (on && transform.parent != null)
                foreach (Transform sibling in transform.parent.children)
                {
                    UIRadioBtn other = sibling.GetComponent<UIRadioBtn>();
                    if (other != null && other != this) other.on = false;
                }
            if (changed != null) changed(this);
        }
    }

    public void SetValueChangedDelegate(EZValueChangedDelegate del)
    {
        changed = del;
    }
}

public class UIListItem : MonoBehaviour
{
    public object data;

    public object Data { get { return data; } set { data = value; } }
}

public class UIScrollList : MonoBehaviour
{
    public GameObject[] sceneItems;
    public UIListItem SelectedItem;

    public void SetSelectedItem(int index)
    {
        SelectedItem = sceneItems[index].GetComponent<UIListItem>();
    }
}
