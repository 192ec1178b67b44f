/*
 * Holds a debug panel with five buttons, whose labels and actions are set per slot, plus a log
 * text. Each spin action sends a spin-type message to the StateManager object, triggers the spin
 * button by message and resets the type to normal. The static helpers forward to the single
 * instance and do nothing while it is null. Start destroys the component's game object in its
 * first frame.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;

public class DebugUI : MonoBehaviour
{
    public static DebugUI instance;
    /// <summary>
    /// Buttons and Actions share indices 0 to 4; OnButton1 to OnButton5 call the actions at indices
    /// 0 to 4.
    /// </summary>
    GameObject[] Buttons = new GameObject[5];
    Action[] Actions = new Action[5];
    GameObject StateManager;
    Text LogText;

    public static void SetSpinResultWindow(JToken win)
    {
        if (instance == null) return;
    }

    void Awake()
    {
    }

    /// <summary>
    /// Destroys the object this component sits on, so the panel does not outlive its first frame.
    /// </summary>
    void Start()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Callers can use these static helpers without checking the instance; with no instance they
    /// return without effect.
    /// </summary>
    public static void AddMessage(string message)
    {
        if (instance == null) return;

        instance.Message(message);
    }

    public static void Clear()
    {
        if (instance == null) return;
        instance._Clear();
    }

    /// <summary>
    /// Appends one line; does nothing while LogText is unset.
    /// </summary>
    public void Message(string message)
    {
        if (LogText == null) return;
        LogText.text += message + "\n";
    }

    public void _Clear()
    {
        if (LogText == null) return;
        LogText.text = string.Empty;
    }

    /// <summary>
    /// A button with no assigned action does nothing when pressed.
    /// </summary>
    public void OnButton1()
    {
        if (Actions[0] != null) Actions[0]();
    }

    public void OnButton2()
    {
        if (Actions[1] != null) Actions[1]();
    }

    public void OnButton3()
    {
        if (Actions[2] != null) Actions[2]();
    }
    public void OnButton4()
    {
        if (Actions[3] != null) Actions[3]();
    }
    public void OnButton5()
    {
        if (Actions[4] != null) Actions[4]();
    }

    /// <summary>
    /// GameObject.SendMessage calls the method on every component of StateManager right away, so
    /// OnSpinButton runs while the error type is set, and the type returns to normal straight
    /// after. Every SpinFor method except SpinForNormal follows this three-message order.
    /// </summary>
    private void SpinForError()
    {
        StateManager.SendMessage("SpinTypeForError");
        StateManager.SendMessage("OnSpinButton");

        StateManager.SendMessage("SpinTypeForNormal");
    }

    private void SpinForJackpot()
    {
        StateManager.SendMessage("SpinTypeForJackpot");
        StateManager.SendMessage("OnSpinButton");

        StateManager.SendMessage("SpinTypeForNormal");
    }

    private void SpinForScatterHit()
    {
        StateManager.SendMessage("SpinTypeForScatterHit");
        StateManager.SendMessage("OnSpinButton");

        StateManager.SendMessage("SpinTypeForNormal");
    }

    private void SpinForFreeSpin()
    {
        StateManager.SendMessage("SpinTypeForFreeSpin");
        StateManager.SendMessage("OnSpinButton");

        StateManager.SendMessage("SpinTypeForNormal");
    }

    private void SpinForExtraReturn()
    {
        StateManager.SendMessage("SpinTypeForExtraReturn");
        StateManager.SendMessage("OnSpinButton");

        StateManager.SendMessage("SpinTypeForNormal");
    }

    private void SpinForExtraDirect()
    {
        StateManager.SendMessage("SpinTypeForExtraDirect");
        StateManager.SendMessage("OnSpinButton");

        StateManager.SendMessage("SpinTypeForNormal");
    }

    private void SpinForX5()
    {
        StateManager.SendMessage("SpinTypeForX5");
        StateManager.SendMessage("OnSpinButton");

        StateManager.SendMessage("SpinTypeForNormal");
    }

    private void SpinForX10()
    {
        StateManager.SendMessage("SpinTypeForX10");
        StateManager.SendMessage("OnSpinButton");

        StateManager.SendMessage("SpinTypeForNormal");
    }

    private void SpinForX20()
    {
        StateManager.SendMessage("SpinTypeForX20");
        StateManager.SendMessage("OnSpinButton");

        StateManager.SendMessage("SpinTypeForNormal");
    }

    /// <summary>
    /// Sets the normal type before pressing, so no reset is needed afterwards.
    /// </summary>
    private void SpinForNormal()
    {
        StateManager.SendMessage("SpinTypeForNormal");
        StateManager.SendMessage("OnSpinButton");
    }

    /// <summary>
    /// Each SetButtonAs method needs a child named Text with a Text component; it renames that
    /// label and binds the matching spin action at the same index.
    /// </summary>
    private void SetButtonAsNormal(int index)
    {
        var Button = Buttons[index];
        Button.transform.Find("Text").GetComponent<Text>().text = "NORMAL";
        Actions[index] = SpinForNormal;
    }

    private void SetButtonAsJackpot(int index)
    {
        var Button = Buttons[index];
        Button.transform.Find("Text").GetComponent<Text>().text = "JACKPOT";
        Actions[index] = SpinForJackpot;
    }

    private void SetButtonAsScatterHit(int index)
    {
        var Button = Buttons[index];
        Button.transform.Find("Text").GetComponent<Text>().text = "SCATTER HIT";
        Actions[index] = SpinForScatterHit;
    }

    private void SetButtonAsFreeSpin(int index)
    {
        var Button = Buttons[index];
        Button.transform.Find("Text").GetComponent<Text>().text = "FREE SPIN";
        Actions[index] = SpinForFreeSpin;
    }

    /// <summary>
    /// Chooses a button layout from the state manager's name; names not listed change nothing.
    /// </summary>
    void HandleSlotType(string statMgrName)
    {
        switch (statMgrName)
        {
            case "FIGameStateManager":
                HandleSlot1();
                break;
            case "RWGameStateManager":
                HandleSlot2();
                break;
            case "MKGameStateManager":
                HandleSlot3();
                break;
            case "LDGameStateManager":
                HandleSlot4();
                break;
            case "PDGameStateManager":
                HandleSlot5();
                break;
            case "GDGameStateManager":
                HandleSlot6();
                break;
            case "DBGameStateManager":
                HandleSlot7();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows the first three buttons as NORMAL, FREE SPIN and JACKPOT and hides the last two.
    /// </summary>
    void HandleSlot1()
    {
        Message("Debug UI - Slot1");

        Buttons[0].SetActive(true);
        Buttons[1].SetActive(true);
        Buttons[2].SetActive(true);
        Buttons[3].SetActive(false);
        Buttons[4].SetActive(false);

        SetButtonAsNormal(0);
        SetButtonAsFreeSpin(1);
        SetButtonAsJackpot(2);
    }

    void HandleSlot2()
    {
    }

    void HandleSlot3()
    {
    }

    void HandleSlot4()
    {
    }

    void HandleSlot5()
    {
    }

    void HandleSlot6()
    {
    }

    void HandleSlot7()
    {
    }

    /// <summary>
    /// This nested delegate hides System.Action inside the class, so Actions holds this
    /// parameterless type.
    /// </summary>
    private delegate void Action();
}
