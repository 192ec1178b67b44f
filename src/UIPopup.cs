using UnityEngine;

/// <summary>
/// Base of the popups UIManager opens from "UI/Prefab/Popup/" under its canvas. UIManager calls
/// Init with the OpenPopup arguments after Awake, and Close takes the popup off UIManager's stack
/// and calls Destroy, which subclasses extend to tidy up before the object goes.
/// </summary>
public class UIPopup : MonoBehaviour
{
    /// <summary>
    /// Cleared by popups that must not be dismissed mid-way (a collect or break in progress).
    /// </summary>
    public bool IsEnableBackBtn = true;

    private Transform _bgOverlay;

    protected virtual void Awake()
    {
        // The dimmed background behind the dialog.
        _bgOverlay = transform.Find("BgOverlay");
    }

    public virtual void Init(params object[] args_)
    {
    }

    /// <summary>
    /// Only the top popup answers the back key. A popup that declares its own Update replaces this
    /// one, and with it the back key (UIPopup_Chat handles Escape itself).
    /// </summary>
    private void Update()
    {
        if (IsEnableBackBtn && Input.GetKeyDown(KeyCode.Escape) && UIManager.instance.IsBackKeyTarget(this))
        {
            OnBackKeyEvent();
        }
    }

    public virtual void OnBackKeyEvent()
    {
        Close();
    }

    public void Close()
    {
        UIManager.instance.ClosePopup(this);
    }

    /// <summary>
    /// Called by UIManager once the popup is off the stack.
    /// </summary>
    public virtual void Destroy()
    {
        Destroy(gameObject);
    }

    public void HideBgOverlay()
    {
        if (_bgOverlay != null)
        {
            _bgOverlay.gameObject.SetActive(false);
        }
    }
}
