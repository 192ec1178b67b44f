using System.Collections;
using UnityEngine;

/// <summary>
/// The slot's own UI over the reels: the spin button's presses (a click spins or stops, holding it
/// starts auto spin), the inactivity warning, and the coin check of the bet.
/// </summary>
public class BaseSlotUI : Singleton<BaseSlotUI>
{
    public bool autoSpin;

    public GameObject inactivityWarning;

    /// <summary>
    /// Seconds the spin button is held to start auto spin.
    /// </summary>
    public float autoSpinHoldTime = 1.0f;

    private Coroutine holdRoutine;
    private bool holdStartedAutoSpin;
    private int swallowClickFrame = -1;

    public static BaseSlotUI GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Makes the slot UI from the prefab of that name in Resources.
    /// </summary>
    public static BaseSlotUI Create(string name)
    {
        GameObject ui = Instantiate(Resources.Load<GameObject>(name));
        ui.name = name;
        return ui.GetComponent<BaseSlotUI>();
    }

    public static void Remove()
    {
        BaseSlotUI ui = FindObjectOfType<BaseSlotUI>();
        if (ui != null)
        {
            Destroy(ui.gameObject);
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void SetTargetCamera(Camera camera)
    {
        Canvas canvas = GetComponent<Canvas>();
        if (canvas != null)
        {
            canvas.worldCamera = camera;
        }
    }

    public virtual void OnSpinStart()
    {
        HideInactivityWarning();
    }

    /// <summary>
    /// True while no popup is open over the slot.
    /// </summary>
    public bool OnStateNone()
    {
        return !UIManager.instance.IsActivePopup();
    }

    public bool CheckCoin()
    {
        return GameManager.instance.CheckCoin();
    }

    public void ShowInactivityWarning()
    {
        if (inactivityWarning != null)
        {
            inactivityWarning.SetActive(true);
        }
    }

    public void HideInactivityWarning()
    {
        if (inactivityWarning != null)
        {
            inactivityWarning.SetActive(false);
        }
    }

    /// <summary>
    /// A click of the spin button: spins when the slot is ready, otherwise stops the reels. During
    /// auto spin it ends auto spin first, and a ready slot then stays ready.
    /// </summary>
    public void OnSpinButton()
    {
        // The click that ends a hold which started auto spin is not a click of its own.
        if (swallowClickFrame == Time.frameCount)
        {
            return;
        }

        BaseSlotManager.instance.ResetInactivityWarning();

        bool ready = BaseSlotManager.instance.GetState() == (int)BaseSlotManager.GameState.READY;
        if (autoSpin)
        {
            autoSpin = false;
            SpinButton.instance.SetMode(SpinButtonMode.NORMAL);
            if (ready)
            {
                return;
            }
        }

        if (ready)
        {
            BaseSlotManager.instance.OnSpinButton();
        }
        else
        {
            BaseSlotManager.instance.OnSkipButton();
        }
    }

    public void SpinButtonDown()
    {
        holdStartedAutoSpin = false;
        if (holdRoutine != null)
        {
            StopCoroutine(holdRoutine);
        }
        holdRoutine = StartCoroutine(HoldForAutoSpin());
    }

    public void SpinButtonUp()
    {
        if (holdRoutine != null)
        {
            StopCoroutine(holdRoutine);
            holdRoutine = null;
        }
        if (holdStartedAutoSpin)
        {
            swallowClickFrame = Time.frameCount;
        }
    }

    /// <summary>
    /// Auto spin starts only from a ready slot in normal play with coins for the bet.
    /// </summary>
    private IEnumerator HoldForAutoSpin()
    {
        yield return new WaitForSeconds(autoSpinHoldTime);

        BaseSlotManager manager = BaseSlotManager.instance;
        if (autoSpin || manager.IsFreeSpinMode || manager.IsBankruptMode
            || manager.GetState() != (int)BaseSlotManager.GameState.READY || !CheckCoin())
        {
            yield break;
        }

        autoSpin = true;
        holdStartedAutoSpin = true;
        SpinButton.instance.SetMode(SpinButtonMode.AUTO_SPIN);
        manager.OnSpinButton();
    }
}

/// <summary>
/// The slot UI as the UI type T of a machine.
/// </summary>
public class BaseSlotUI<T> : BaseSlotUI where T : BaseSlotUI
{
    public static new T a { get { return BaseSlotUI.instance as T; } }
    public static new T instance { get { return BaseSlotUI.instance as T; } }
    public static new T Instance { get { return BaseSlotUI.instance as T; } }
}
