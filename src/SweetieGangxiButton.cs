/*
 * Sprite button driven by mouse events on this object's collider. Pressing swaps the up image for
 * the down image, and releasing swaps back and invokes ClickEvent, both only while Interactable is
 * true. Setting Interactable also tints both images white or gray. ClickFormForeign plays the same
 * press for 0.2 seconds without firing the event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable, so ClickEvent's listeners are stored with the component.
/// </summary>
[System.Serializable]
public class GangxiButtonClickEvent : UnityEngine.Events.UnityEvent { }

public class SweetieGangxiButtons : MonoBehaviour
{
    public GangxiButtonClickEvent ClickEvent = null;

    [SerializeField]
    protected GameObject UpButtonImage;

    [SerializeField]
    protected GameObject DownButtonImage;

    /// <summary>
    /// Starts false, so clicks are ignored and the images stay untinted until Interactable is first
    /// set.
    /// </summary>
    protected bool m_interactable = false;

    public virtual bool Interactable
    {
        get { return m_interactable; }
        set
        {
            if (value == true)
            {
                UpButtonImage.GetComponent<SpriteRenderer>().color = Color.white;
                DownButtonImage.GetComponent<SpriteRenderer>().color = Color.white;
            }
            else
            {
                UpButtonImage.GetComponent<SpriteRenderer>().color = Color.gray;
                DownButtonImage.GetComponent<SpriteRenderer>().color = Color.gray;
            }
            m_interactable = value;
        }
    }

    private void DoEvent()
    {
        if (ClickEvent != null)
            ClickEvent.Invoke();
    }

    public void ClickFormForeign()
    {
        // Ignores Interactable and never fires ClickEvent; it only animates the press.
        StartCoroutine(Click());
    }

    IEnumerator Click()
    {
        ClickDownButton(true);
        yield return new WaitForSeconds(0.2f);
        ClickDownButton(false);
        yield break;
    }

    public void ClickDownButton(bool down)
    {
        UpButtonImage.SetActive(!down);
        DownButtonImage.SetActive(down);
    }

    void OnEnable()
    {
        // Resets to the up image on every enable, so a press cut off by disabling does not stay
        // shown.
        ClickDownButton(false);
    }

    void OnMouseDown()
    {
        if (Interactable)
        {
            ClickDownButton(true);
        }
    }

    /// <summary>
    /// Unity calls OnMouseUp on release even when the pointer has left the collider, so ClickEvent
    /// fires then too.
    /// </summary>
    void OnMouseUp()
    {
        if (Interactable)
        {
            ClickDownButton(false);
            DoEvent();
        }
    }
}
