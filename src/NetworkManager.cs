/*
 * Manages the game client's Photon connection and sends server requests through a single ordered
 * queue. Request methods build a parameter dictionary with MakeArg and wrap it in a MessageStruct,
 * and AddMessage enqueues it. MessageCoroutine sends the head, waits until OnCustomResponse,
 * OnJoinedLobby, OnSlotDetail or prvExitToLobby moves its RecieveState off READY, then dequeues it
 * and starts the next. Photon callbacks advance connection, login, lobby and room moves in State,
 * and the Act* fields hold one pending completion delegate per step. After the first completed
 * login, a dropped connection starts ConnectionRountine, which retries InitializeLogin every three
 * seconds while the queue holds its head for resending.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Hashtable = ExitGames.Client.Photon.Hashtable;

using SlotCommon;

using PRIVORA;
using PRIVORA.Data;
using PRIVORA.Protocol;

using META.Chat;

#pragma warning disable 618

public class NetworkManager : Photon.PunBehaviour
{
    /// <summary>
    /// Assigned in Awake. The static entry points (EnterLobby, ExitToLobby, EnterSlot,
    /// InitializeLogin, Log) and the nested message classes reach the live component through it.
    /// </summary>
    public static NetworkManager instance;

    /// <summary>
    /// Thin wrapper over Debug.LogFormat, so the format string uses string.Format placeholders such
    /// as {0} filled from param in order.
    /// </summary>
    public static void WriteLog(string format, params object[] param)
    {
        Debug.LogFormat(format, param);
    }

    /// <summary>
    /// Builds the persistent host object once. Because of the instance check, repeat calls do
    /// nothing and leave the existing Photon settings and type registration as they are.
    /// </summary>
    public static void CreateObject()
    {
        if (instance != null)
        {
            return;
        }

        GameObject networkManager = new GameObject("NetworkManager");
        // AddComponent runs Awake at once on a new active object, so instance is already assigned
        // when this method returns.
        networkManager.AddComponent<NetworkManager>();
        HashSet<GameObject> messageTarget = new HashSet<GameObject>();
        messageTarget.Add(networkManager);
        // With Photon's mono-message targets limited to this object, callbacks such as
        // OnJoinedLobby and OnLeftRoom are delivered to this component and not looked up across
        // the scene.
        PhotonNetwork.SendMonoMessageTargets = messageTarget;
        // The client joins the lobby explicitly, through prvEnterLobby or OnConnectedToMaster, and
        // not automatically after connecting. Scene loading is not driven by the room.
        PhotonNetwork.autoJoinLobby = false;
        PhotonNetwork.automaticallySyncScene = false;
        PhotonNetwork.networkingPeer.QuickResendAttempts = 3;
        PhotonNetwork.networkingPeer.SentCountAllowance = 7;

        // Registers SlotJackpotInfo as a custom Photon type under this type code with its own
        // serialize and deserialize functions. The same code must be registered on both ends for
        // the type to travel in messages.
        PhotonPeer.RegisterType(typeof(SlotJackpotInfo), (byte)100, SlotJackpotInfo.Serialize, SlotJackpotInfo.Deserialize);
    }

    public NetworkManager() { }

    /// <summary>
    /// Stage of the connection kept in State. Connect or OnConnectedToMaster sets CONNECTED,
    /// OnLoginResult sets LOGGED_IN, OnJoinedLobby sets IN_LOBBY, OnLeftLobby sets TRANSITION_MG,
    /// OnJoinedRoom sets IN_SLOT, and OnLeftRoom sets TRANSITION_GM until the lobby is joined
    /// again. Disconnect handlers reset it to NOT_CONNECTED.
    /// </summary>
    public enum Status
    {
        NOT_CONNECTED,
        CONNECTED,
        LOGGED_IN,
        IN_LOBBY,
        TRANSITION_MG,
        TRANSITION_GM,
        IN_SLOT,
    }

    /// <summary>
    /// Values of RecieveState. A new message starts at READY because int fields default to 0.
    /// MessageCoroutine waits while a message is READY, and either DONE or ERROR lets it move on.
    /// </summary>
    private const int READY = 0;
    private const int DONE = 1;
    private const int ERROR = 2;

    /// <summary>
    /// Delays in seconds before the connect-failed popup appears. The fast delay applies to
    /// messages with IsFastShow, such as spins, the normal one to other requests, and the
    /// background one to ConnectionRountine while it reconnects.
    /// </summary>
    private const float FAST_DISCONNECT_POPUP_TIME = 5.0f;
    private const float DISCONNECT_POPUP_TIME = 6.5f;
    private const float BACKGROUND_DISCONNECT_POPUP_TIME = 9.0f;

    /// <summary>
    /// Room capacity. slotEnter uses it when creating a slot room and when deciding whether a
    /// listed room still has a free seat.
    /// </summary>
    static private byte MAX_PLAYERS = 5;

    /// <summary>
    /// Base for queued work. Send only starts a request; some handler must later move RecieveState
    /// off READY, or MessageCoroutine keeps waiting on this message. IsFastShow picks the shorter
    /// popup delay.
    /// </summary>
    public abstract class MessageStruct
    {
        public int RecieveState;
        public bool IsFastShow;

        public abstract void Send();
    }

    /// <summary>
    /// Generic request whose reply carries one payload parameter, identified by paramCode.
    /// OnCustomResponse hands that parameter to responseAction as a string.
    /// </summary>
    public class CustomeMessage : MessageStruct
    {
        public byte code;
        public byte paramCode;
        public Dictionary<byte, object> data;
        public System.Action<short, string> responseAction;

        public CustomeMessage(byte code, byte paramCode, Dictionary<byte, object> data, Action<short, string> action, bool bFast)
        {
            this.code = code;
            this.paramCode = paramCode;
            this.data = data;
            this.responseAction = action;
            this.IsFastShow = bFast;
        }

        public override void Send()
        {
            // The log entry is pushed before sending, so it rides along in a later request built
            // by MakeArg.
            NetworkManager.Log(CURRENT_CATEGORY, ActionLog.ACTION.NETWORK_SEND, "OpCode=" + this.code);
            // Sent reliably. The reply comes back through OnCustomResponse, which pairs it with
            // this message because it is the queue's currentMessage.
            PhotonNetwork.networkingPeer.OpCustom(code, data, true);
        }
    }

    /// <summary>
    /// Same as CustomeMessage, but the reply is read from several parameters, and responseAction
    /// receives them in paramCodeMulti order.
    /// </summary>
    public class CustomMultiReceiveMessage : MessageStruct
    {
        public byte code;
        public Dictionary<byte, object> data;
        public byte[] paramCodeMulti;
        public Action<short, string[]> responseAction;

        public CustomMultiReceiveMessage(byte code, byte[] paramCode, Dictionary<byte, object> data, Action<short, string[]> action, bool bFast)
        {
            this.code = code;
            this.paramCodeMulti = paramCode;
            this.data = data;
            this.responseAction = action;
            this.IsFastShow = bFast;
        }

        public override void Send()
        {
            NetworkManager.Log(CURRENT_CATEGORY, ActionLog.ACTION.NETWORK_SEND, "OpCode=" + this.code);
            PhotonNetwork.networkingPeer.OpCustom(code, data, true);
        }
    }

    /// <summary>
    /// Request to enter a slot. It is completed by OnSlotDetail after the room has been joined and
    /// the detail reply arrives, not by OnCustomResponse.
    /// </summary>
    public class EnterSlotMessage : MessageStruct
    {
        public string slotid;
        public System.Action<JToken> responseAction;

        public EnterSlotMessage(string enterslotid, Action<JToken> action)
        {
            this.slotid = enterslotid;
            this.responseAction = action;
        }

        public override void Send()
        {
            string roomId = UserInfoManager.instance.DestinationRoomId;
            // A pending destination room id means joining that exact room. Null or empty means
            // slotEnter searches for a room matching slotid or creates one.
            if (string.IsNullOrEmpty(roomId))
            {
                instance.slotEnter(slotid, responseAction);
            }
            else
            {
                instance.slotroomEnter(slotid, roomId, responseAction);
            }
        }
    }

    /// <summary>
    /// Request to join the lobby, completed by OnJoinedLobby.
    /// </summary>
    public class LobbyInMessage : MessageStruct
    {
        public System.Action responseAction;

        public LobbyInMessage(Action action)
        {
            this.responseAction = action;
        }

        public override void Send()
        {
            // prvEnterLobby also stores the same delegate as ActEnterLobby, so it can complete
            // through either lobby callback.
            instance.prvEnterLobby(responseAction);
        }
    }

    /// <summary>
    /// Request to leave the slot room. OnJoinedLobby completes it in its TRANSITION_GM branch, or
    /// prvExitToLobby completes it at once when LeaveRoom cannot start.
    /// </summary>
    public class ExitSlotMessage : MessageStruct
    {
        public System.Action<JToken> responseAction;

        public ExitSlotMessage(Action<JToken> action)
        {
            this.responseAction = action;
        }

        public override void Send()
        {
            instance.prvExitToLobby(responseAction);
        }
    }

    /// <summary>
    /// FIFO of pending requests. The head is only peeked while it is sent and stays queued until it
    /// completes, so a resend after a reconnection finds it again.
    /// </summary>
    Queue<MessageStruct> messageQueue = new Queue<MessageStruct>();
    /// <summary>
    /// True while MessageCoroutine is draining the queue. AddMessage reads it to avoid starting a
    /// second copy.
    /// </summary>
    bool bRunCorountine;

    /// <summary>
    /// One-shot completion delegates for the connect, lobby, exit, slot and login steps. Each is
    /// stored when its step starts and invoked by the matching Photon callback, which usually
    /// clears it afterwards.
    /// </summary>
    private System.Action<bool> ActConnect = null;
    private System.Action ActEnterLobby = null;
    private System.Action<JToken> ActExitToLobby = null;
    private System.Action<JToken> ActEnterSlot = null;
    private System.Action<bool, bool, JToken> ActLogin = null;
    public Status State { get; private set; }
    /// <summary>
    /// Name of the step in progress, or null. prvExitToLobby refuses to start while it is set. The
    /// connection handlers, OnPhotonJoinRoomFailed, OnSlotDetail and the spin reply clear it.
    /// </summary>
    public string Working { get; private set; }

    /// <summary>
    /// Collects entries pushed by Log. MakeArg takes them out and attaches them to the next request
    /// it builds.
    /// </summary>
    private ActionLogQueue LogQueue;
    /// <summary>
    /// Connect-failed popup currently shown, or null. Every path that creates the popup checks this
    /// for null first, and Clear and ClearWaitTimer close it.
    /// </summary>
    private UIPopup_ConnectFailed connectPopup;

    void Awake()
    {
        Debug.Log("NetworkManager.Awake");
        LogQueue = new ActionLogQueue();

        // The manager, its queue and its connection state survive scene loads.
        DontDestroyOnLoad(this);
        this.State = Status.NOT_CONNECTED;
        this.Working = null;
        instance = this;
    }

    /// <summary>
    /// Set by CompleteInitLogin. The disconnect handlers start automatic reconnection only after it
    /// is true; before that, OnDisconnectedFromPhoton shows the connect-failed popup at once.
    /// </summary>
    private bool bInitLogined = false;
    /// <summary>
    /// False while ConnectionRountine is retrying. MessageCoroutine sends nothing while it is
    /// false, and ConnectionRountine only starts a loop while it is true.
    /// </summary>
    private bool bReConnectSuccess = true;
    /// <summary>
    /// Uuid of the slot being entered or occupied. OnJoinedRoom sends it with GetSlotDetail,
    /// InitializeLogin re-enters it after a reconnection, and prvExitToLobby clears it.
    /// </summary>
    private string EnterSlotUuid;
    /// <summary>
    /// Queues a request with one reply parameter; bFast selects the 5-second popup delay. The
    /// result comes from AddMessage, which always returns true, so it does not tell whether the
    /// request reached the server.
    /// </summary>
    protected bool SendCustomRequest(byte code, byte paramCode, Dictionary<byte, object> data, Action<short, string> action, bool bFast = false)
    {
        Debug.Log("NetworkManager::Send CustomRequest = code=" + code + ", paramCode=" + paramCode);
        Debug.Log("NetworkManager::argment = code=" + JsonConvert.SerializeObject(data));
        return AddMessage(new CustomeMessage(code, paramCode, data, action, bFast));
    }

    /// <summary>
    /// Queues a request with several reply parameters. The callback receives one string per code in
    /// paramCode, or null on failure.
    /// </summary>
    protected bool SendCustomRequest(byte code, byte[] paramCode, Dictionary<byte, object> data, Action<short, string[]> action, bool bFast = false)
    {
        Debug.Log("NetworkManager::Send CustomRequest = code=" + code + ", paramCode=" + paramCode);
        Debug.Log("NetworkManager::argment = code=" + JsonConvert.SerializeObject(data));
        return AddMessage(new CustomMultiReceiveMessage(code, paramCode, data, action, bFast));
    }
    //Corountine ManageMent---------------------------------
    private bool AddMessage(MessageStruct message)
    {
        // The message is enqueued before the coroutine starts, so the coroutine finds it on its
        // first check. If a coroutine is already draining the queue, none is started.
        messageQueue.Enqueue(message);
        if (bRunCorountine == false)
        {
            StartCoroutine("MessageCoroutine");
        }

        return true;
    }

    /// <summary>
    /// Queue head being processed, set by MessageCoroutine; response handlers complete whatever it
    /// holds. InitializeLogin sets it to null, which sends later lobby and slot completions to the
    /// Act* delegates and makes MessageCoroutine peek the head again.
    /// </summary>
    MessageStruct currentMessage = null;
    /// <summary>
    /// Handles the reply to a queued custom request. It completes currentMessage whatever the
    /// operation code, because the queue keeps only one request outstanding at a time.
    /// </summary>
    public void OnCustomResponse(short retCode, OperationResponse response)
    {
        if (currentMessage != null)
        {
            if (currentMessage is CustomeMessage)
            {
                CustomeMessage message = currentMessage as CustomeMessage;
                object data = null;
                response.Parameters.TryGetValue(message.paramCode, out data);
                // The reply counts as DONE when the expected parameter is present, or when
                // paramCode is 0 and no payload is expected. retCode is not checked here; it is
                // passed to the callback, which decides.
                if (data != null || message.paramCode == 0)
                {
                    Log(CURRENT_CATEGORY, ActionLog.ACTION.NETWORK_RECEIVE, "op=" + message.code);
                    if (data != null) { Debug.Log("Receive Data=" + data); }
                    message.RecieveState = DONE;
                    // The callback runs before MessageCoroutine dequeues this message, so any
                    // request it adds is queued behind the current one.
                    message.responseAction(retCode, data == null ? null : data.ToString());
                }
                else
                {
                    Log(CURRENT_CATEGORY, ActionLog.ACTION.NETWORK_ERROR, "op=" + message.code + " ,error=" + retCode);
                    message.RecieveState = ERROR;
                    // When the payload is missing, the callback still runs, with null data, so
                    // each caller must cope with null.
                    message.responseAction(retCode, null);
                    Debug.LogError("Response Data Missmatch!" + " ParameterCode = " + message.paramCode + ", retCode = " + retCode);
                }

            }
            else if (currentMessage is CustomMultiReceiveMessage)
            {
                CustomMultiReceiveMessage message = currentMessage as CustomMultiReceiveMessage;
                // A code missing from the reply leaves null in its slot. For example, with codes
                // {SPIN, ASSETS} and only SPIN returned, datas is {spinJson, null}.
                string[] datas = new string[message.paramCodeMulti.Length];
                object data;
                for (int i = 0; i < message.paramCodeMulti.Length; i++)
                {
                    data = null;
                    if (response.Parameters.TryGetValue(message.paramCodeMulti[i], out data))
                    {
                        datas[i] = data.ToString();
                        Debug.Log("Receive Data(" + i + "=" + datas[i]);
                    }
                }

                // Here success depends on retCode alone. On failure the collected strings are
                // dropped and the callback receives null.
                if (retCode == ReturnCode.SUCCESS)
                {
                    Log(CURRENT_CATEGORY, ActionLog.ACTION.NETWORK_RECEIVE, "op=" + message.code);
                    message.RecieveState = DONE;
                    message.responseAction(retCode, datas);
                }
                else
                {
                    Log(CURRENT_CATEGORY, ActionLog.ACTION.NETWORK_ERROR, "op=" + message.code + " ,error=" + retCode);
                    message.RecieveState = ERROR;
                    message.responseAction(retCode, null);
                    Debug.LogError("Response Data Missmatch!" + "  retCode = " + retCode);
                }
            }
        }
        else
        {
            // A reply arrived while no message was current, for example after InitializeLogin
            // cleared currentMessage.
            Debug.LogError("Unknown Network Receive Data = " + response);
        }
    }

    /// <summary>
    /// Drops every queued request without running its callback, stops the coroutine and its wait
    /// timer, and closes the popup. OnPhotonJoinRoomFailed uses it before returning to the lobby.
    /// </summary>
    public void Clear()
    {
        Debug.Log("NetworkManager.Clear()");
        messageQueue.Clear();
        StopCoroutine("MessageCoroutine");
        bRunCorountine = false;
        this.gameObject.KillTween();
        if (connectPopup != null)
        {
            connectPopup.Close();
            connectPopup = null;
        }
    }

    /// <summary>
    /// Schedules the connect-failed popup for a request still unanswered after 6.5 s, or after 5 s
    /// when bFast is set. MessageCoroutine calls ClearWaitTimer once the message completes, which
    /// cancels the popup before it appears.
    /// </summary>
    public void InitWaitTimer(bool bFast = false)
    {
        float time = bFast == false ? DISCONNECT_POPUP_TIME : FAST_DISCONNECT_POPUP_TIME;
        if (connectPopup == null)
        {
            this.gameObject.AddTween(new[] {
                   new TweenDelay(time).EndEvent(() => {
                        
                        // While a maintenance or forced-update popup is open, no connect-failed
                        // popup is stacked on top of it.
                        if ( Singleton<UIManager>.a.IsActivePopup<UIPopup_Maintenance>() == true || Singleton<UIManager>.a.IsActivePopup<UIPopup_ForceUpdateVersion>() == true)
                        {
                            return;
                        }
                        // Checked again when the delay ends, because another path may have opened
                        // the popup in the meantime.
                        if(connectPopup == null)
                        {
                            connectPopup = UIPopup_ConnectFailed.Create();
                        }
                   })
               });
        }
    }
    /// <summary>
    /// Cancels the pending popup delay and closes an open connect-failed popup, leaving
    /// connectPopup null for the next request.
    /// </summary>
    public void ClearWaitTimer()
    {
        this.gameObject.KillTween();
        if (connectPopup != null)
        {
            connectPopup.Close();
            connectPopup = null;
        }
    }

    /// <summary>
    /// Reconnection loop. It only does work when bReConnectSuccess is true. It sets the flag to
    /// false first, so any later start while a loop is running ends without doing anything.
    /// </summary>
    IEnumerator ConnectionRountine()
    {
        Debug.Log("IEnumerator ConnectionRountine()");
        if (bReConnectSuccess)
        {
            bReConnectSuccess = false;
            if (connectPopup == null)
            {
                // Here the popup waits 9 s, longer than for a single request, which gives the
                // retries some time before the player is told.
                this.gameObject.AddTween(new[] {
                    new TweenDelay(BACKGROUND_DISCONNECT_POPUP_TIME).EndEvent(() => {
                        
                        if ( Singleton<UIManager>.a.IsActivePopup<UIPopup_Maintenance>() == true || Singleton<UIManager>.a.IsActivePopup<UIPopup_ForceUpdateVersion>() == true)
                        {
                            return;
                        }
                        if(connectPopup == null)
                        {
                            connectPopup = UIPopup_ConnectFailed.Create();
                        }
                   })
                });
            }
            // InitializeLogin is called every 3 s until one attempt reports success. Callbacks
            // from earlier attempts can still arrive late, and any successful one ends the loop.
            while (bReConnectSuccess == false)
            {
                InitializeLogin(false, false, delegate (bool bResult, JToken jData)
                {
                    if (bResult)
                    {
                        Debug.Log("ConnectionRountine()::Receive connect=true ");
                        // Once the flag is set, MessageCoroutine resumes and resends the queue
                        // head.
                        bReConnectSuccess = true;
                        ClearWaitTimer();
                    }
                });
                yield return new WaitForSeconds(3f);
            }
        }
    }

    /// <summary>
    /// Drains the queue one request at a time, with a single request outstanding. It sets
    /// bRunCorountine on entry and clears it when the queue is empty.
    /// </summary>
    IEnumerator MessageCoroutine()
    {
        bRunCorountine = true;

        while (messageQueue.Count > 0)
        {
            Debug.LogWarning("======= Start Message " + messageQueue.Count);

            // Peek, not Dequeue, so the request survives a disconnect and can be sent again.
            this.currentMessage = messageQueue.Peek();
            // The popup delay covers the whole life of this request, including any waiting for a
            // reconnection.
            InitWaitTimer(currentMessage.IsFastShow);

            while (true)
            {

                // Nothing is sent while a reconnection is in progress.
                while (bReConnectSuccess == false)
                    yield return null;

                // currentMessage is null when InitializeLogin ran during the wait, so the head is
                // fetched again before resending.
                if (currentMessage == null)
                {
                    currentMessage = messageQueue.Peek();
                }
                currentMessage.Send();

                bool bResend = false;
                // Waits one frame at a time until a handler sets DONE or ERROR. For example, a
                // queued Spin whose reply arrives three frames later leaves this loop when
                // OnCustomResponse sets DONE.
                while (currentMessage != null && currentMessage.RecieveState == READY)
                {
                    yield return null;

                    // A disconnect noticed while waiting marks the request for resending, so the
                    // loop does not wait for a reply that will not come.
                    if (instance.State == Status.NOT_CONNECTED)
                    {
                        Debug.LogError("======= Status.NOT_CONNECTED " + messageQueue.Count);
                        if (bReConnectSuccess == false)
                            StartCoroutine("ConnectionRountine");

                        yield return null;
                        bResend = true;
                        break;
                    }
                }

                // Without a resend, the retry loop ends here.
                if (bResend == false)
                    break;
            }
            // If currentMessage was set to null during the wait, the head stays queued and the
            // outer loop sends it again.
            if (currentMessage != null)
            {
                messageQueue.Dequeue();
                ClearWaitTimer();
            }
        }

        Debug.Log("NetworkManager::NetMessage Clear");
        bRunCorountine = false;
    }
    //Corountine ManageMent----------------------------------/
    private void Connect(bool bReconnect, System.Action<bool> action)
    {
        // Starts a connection only from NOT_CONNECTED; in any other state the caller is told
        // success at once. When Photon is already connected, State is raised without a new
        // connection. Otherwise ActConnect receives the result later from OnConnectedToMaster or a
        // failure callback.
        if (instance.State == Status.NOT_CONNECTED)
        {
            this.ActConnect = action;

            if (PhotonNetwork.connected)
            {
                this.State = Status.CONNECTED;
                if (ActConnect != null)
                {
                    ActConnect(true);
                }
            }
            else
            {
                this.Working = "Connect";
                // "1.0" is the game version Photon uses to keep clients apart. A false return
                // means the attempt could not start, and that is reported at once.
                if (PhotonNetwork.ConnectUsingSettings("1.0") == false)
                {
                    if (ActConnect != null)
                    {
                        ActConnect(false);
                    }
                }
            }
        }
        else
        {
            action(true);
        }
    }

    public void Disconnect()
    {
        Debug.Log("Disconnect");
        PhotonNetwork.Disconnect();
        // State is set here at once and is not left for OnDisconnectedFromPhoton, which sets it
        // again.
        this.State = Status.NOT_CONNECTED;
    }

    /// <summary>
    /// The caller's action always receives true; this path never reports a failure.
    /// </summary>
    public static void EnterLobby(System.Action<bool> action)
    {
        instance.AddMessage(new LobbyInMessage(() =>
        {
            action(true);
        }));
    }

    public static void ExitToLobby(System.Action<JToken> action)
    {
        instance.AddMessage(new ExitSlotMessage(action));
    }

    /// <summary>
    /// IsHighlimit and SlotSpinIndex change when the request is queued, not when it is sent.
    /// slotEnter's room options and later spins then use these values.
    /// </summary>
    public static void EnterSlot(string slotUuid, bool bHighlimit, System.Action<JToken> action)
    {
        instance.IsHighlimit = bHighlimit;
        instance.SlotSpinIndex = 0;
        instance.AddMessage(new EnterSlotMessage(slotUuid, action));
    }

    /// <summary>
    /// Connects, then chooses what to restore. On first init, or when no GameManager exists, it
    /// logs in and joins the lobby. Outside a slot it only joins the lobby, and in SLOT it
    /// re-enters EnterSlotUuid. action gets (true, slot json or null) on success and (false, null)
    /// on a connection or login failure.
    /// </summary>
    public static void InitializeLogin(bool bFirstInit, bool doForceLogin, System.Action<bool, JToken> action)
    {
        // With currentMessage cleared, the coming lobby and slot completions go to ActEnterLobby
        // or ActEnterSlot, and MessageCoroutine fetches the head again.
        instance.currentMessage = null;
        instance.Connect(!bFirstInit, (bool success) =>
        {
            if (!success)
            {
                action(false, null);
            }
            else if (bFirstInit || GameManager.instance == null)
            {
                PrvLogin(doForceLogin, (bool isSuccessLogin, bool isAlreadyOnline) =>
                {
                    if (!isSuccessLogin)
                    {
                        if (isAlreadyOnline)
                        {
                            // Another session is already online. The dialog receives action and
                            // decides how the flow goes on.
                            UIManager.DuplicateLoginDialog(action);
                        }
                        else
                        {
                            action(false, null);
                        }
                    }
                    else
                    {
                        instance.prvEnterLobby(() =>
                        {
                            CompleteInitLogin(action, null);
                        });
                    }
                });
            }
            else if (GameManager.instance.CurrentState != GameManager.GameState.SLOT)
            {
                // Reconnection outside a slot sends no login request here, only a lobby join.
                instance.prvEnterLobby(() =>
                {
                    CompleteInitLogin(action, null);
                });
            }
            else
            {
                string roomId = UserInfoManager.instance.DestinationRoomId;
                // Only null selects slotEnter here, whereas EnterSlotMessage.Send also sends an
                // empty room id that way.
                if (roomId == null)
                {
                    instance.slotEnter(instance.EnterSlotUuid, (JToken json) =>
                    {
                        CompleteInitLogin(action, json);
                    });
                }
                else
                {
                    instance.slotroomEnter(instance.EnterSlotUuid, roomId, (JToken json) =>
                    {
                        CompleteInitLogin(action, json);
                    });
                }
            }
        });
    }

    /// <summary>
    /// Joins the notice chat channel and sets bInitLogined, which enables automatic reconnection,
    /// before reporting success to action.
    /// </summary>
    private static void CompleteInitLogin(System.Action<bool, JToken> action, JToken json)
    {
        META.Chat.ChatManager.EnterNoticeRoom(META.Chat.ChannelManager.NOTICE_CHANNEL);
        instance.bInitLogined = true;
        action(true, json);
    }

    /// <summary>
    /// When State is already LOGGED_IN, success is reported at once. Otherwise the login reply's
    /// success and already-online flags are passed on.
    /// </summary>
    private static void PrvLogin(bool doForceLogin, System.Action<bool, bool> action)
    {
        int attribution = (int)Singleton<NativeManager>.a.InflowRouteType;
        string loginToken = Singleton<NativeManager>.a.FB_Token;

        if (instance.State == Status.LOGGED_IN)
        {
            action(true, false);
        }
        else
        {
            instance.LoginWithID(doForceLogin, attribution, (bool isSuccess, bool isAlreadyOnline, JToken jsonData) =>
            {
                action(isSuccess, isAlreadyOnline);
            });
        }
    }

    /// <summary>
    /// Sends Login directly, outside the queue; the answer arrives through OnLoginResult and
    /// ActLogin. It throws when Photon is not connected, and in any state other than CONNECTED it
    /// reports success without sending.
    /// </summary>
    private bool LoginWithID(bool doForceLogin, int attribution, Action<bool, bool, JToken> action)
    {
        Singleton<NativeManager>.a.PLUGIN.AF_InAppEvent_Login();

        if (!PhotonNetwork.connected)
            throw new Exception();

        if (this.State != Status.CONNECTED)
        {
            action(true, false, null);
            return true;
        }

        this.Working = "LoginWithFacebookId";
        this.ActLogin = action;

        string deviceId = UserInfoManager.GetDeviceId();
        var facebookId = UserInfoManager.instance.FacebookId;
        Debug.Log("LoginWithFacebookID=" + facebookId);

        // The two identity fields are added only when not empty. OS, device model, force flag,
        // platform, version, attribution, deep link and push id are always sent.
        var data = MakeArg();
        if (!string.IsNullOrEmpty(facebookId))
        {
            data.Add((int)MessageCode.FACEBOOK_ID, facebookId);
        }
        if (!string.IsNullOrEmpty(deviceId))
        {
            data.Add((int)MessageCode.DEVICE, deviceId);
        }
        data.Add((int)MessageCode.OS_VERSION, SystemInfo.operatingSystem);
        data.Add((int)MessageCode.DEVICE_NAME, SystemInfo.deviceModel);
        data.Add((int)MessageCode.DO_FORCE_LOGIN, doForceLogin);
        data.Add((int)MessageCode.PLATFORM, UserInfoManager.GetPlatform());
        data.Add((int)MessageCode.VERSION, UserInfoManager.GetVersion());
        data.Add((int)MessageCode.ATTRIBUTION, attribution);
		data.Add((int)MessageCode.APS_DEEP_LINK, Singleton<NativeManager>.a.AF_DeepLink);
        data.Add((int)MessageCode.PUSH_UUID, Singleton<NativeManager>.a.Push_Uuid.ToString());

        // The bool only says whether the send was issued; the login result arrives later, through
        // OnLoginResult.
        return PhotonNetwork.networkingPeer.OpCustom(OperationCode.Login, data, true);
    }

    #region User Command

    public bool GetSlotList(Action<JToken> action)
    {
        var data = MakeArg();

        return this.SendCustomRequest(OperationCode.GetSlotList, (byte)MessageCode.SLOT_LIST, data,
            (retCode, jsonData) =>
            {
                // A missing payload gives the callback null, not a parse error.
                JToken json = jsonData == null ? null : JToken.Parse(jsonData);
                action(json);
            });
    }

    public bool GetBundleInfoList(Action<JToken> action)
    {
        var data = MakeArg();
		data.Add((int)MessageCode.VERSION, UserInfoManager.GetVersion());
		data.Add((int)MessageCode.PLATFORM, UserInfoManager.GetPlatform());

		return this.SendCustomRequest(OperationCode.GetBundleInfoList, (byte)MessageCode.ASSETBUNDLE_INFO_LIST, data,
            (retCode, jsonData) =>
            {
                JToken json = jsonData == null ? null : JToken.Parse(jsonData);
                action(json);
            });
    }

    /// <summary>
    /// Publishes the local profile as Photon player properties. Other clients in the room read them
    /// back with PhotonPlayerToPlayerProfile, so the key names must stay the same on both sides.
    /// </summary>
    public void UpdatePhotonProperty()
    {
        PRIVORA.Data.UserProfile profile = UserInfoManager.Profile;
        UserPoint point = UserInfoManager.Point;
		FacebookUserInfo fbInfo = UserInfoManager.Facebook;

		Hashtable hash = new Hashtable();
        hash.Add("nickname", profile.Nickname);
        hash.Add("nation", profile.Country);
        hash.Add("coin", point.Coin);
        hash.Add("picture", profile.Picture);
        hash.Add("level", point.Level);
        hash.Add("c_id", ChatManager.instance.GetMyId());
        hash.Add("user_id", UserInfoManager.LoginInfo.Id);

        // The id is published only when it is not empty, so readers must treat the key as
        // optional.
        if(fbInfo != null && fbInfo.Id.Length > 0)
        {
			hash.Add("fb_id", fbInfo.Id);
        }

        PhotonNetwork.SetPlayerCustomProperties(hash);
    }

    /// <summary>
    /// Publishes player properties (without nickname), then joins the first listed room with the
    /// same uuid, the same limit type and a free seat, or else creates a room. The step is
    /// completed later by OnJoinedRoom and OnSlotDetail, or by OnPhotonJoinRoomFailed.
    /// </summary>
    private bool slotEnter(string slotUuid, Action<JToken> action)
    {
        this.ActEnterSlot = action;
        this.EnterSlotUuid = slotUuid;

        var profile = UserInfoManager.Profile;
        var point = UserInfoManager.Point;
		var fbInfo = UserInfoManager.Facebook;

		Hashtable hash = new Hashtable();
        hash.Add("nation", profile.Country);
        hash.Add("coin", point.Coin);
        hash.Add("picture", profile.Picture);
        hash.Add("level", point.Level);
        hash.Add("c_id", ChatManager.instance.GetMyId());
        hash.Add("user_id", UserInfoManager.LoginInfo.Id);

        if (fbInfo != null && fbInfo.Id.Length > 0)
        {
            hash.Add("fb_id", fbInfo.Id);
        }

        PhotonNetwork.SetPlayerCustomProperties(hash);

        // The room list is the one most recently received in the lobby, so rooms created since
        // then are not seen here.
        var rooms = PhotonNetwork.GetRoomList();
        WriteLog("RoomList: {0}", new object[] { rooms.ToStringFull() });
        foreach (var room in rooms)
        {
            WriteLog("RoomInfo: ", new object[] { room.ToStringFull() });
            var rp = room.CustomProperties;
            // Rooms without the uuid property are skipped.
            if (!rp.ContainsKey("uuid"))
                continue;
            bool roomLimitType = false;

            // A room with no lobby_room_type property counts as a normal room.
            if (rp.ContainsKey("lobby_room_type"))
            {
                if (rp["lobby_room_type"].Equals((int)SlotCommon.ELobbyRoomType.HIGHROLLER))
                {
                    roomLimitType = true;
                }
            }

			// Matching compares against UserInfoManager.instance.IsHighLimit, while a room created
			// below takes its type from IsHighlimit set by EnterSlot. With MAX_PLAYERS at 5, a
			// room holding 4 players is joined, and one holding 5 is passed over.
			if (rp["uuid"].Equals(slotUuid) && roomLimitType == UserInfoManager.instance.IsHighLimit && room.PlayerCount < MAX_PLAYERS)
            {
                WriteLog("EnterSlot: Join:{0}", new object[] { room.Name });
                return PhotonNetwork.JoinRoom(room.Name);
            }
        }
        // A null name lets the Photon server give the new room a unique name.
        string roomName = null;
        WriteLog("EnterSlot: Create:{0}", new object[] { roomName });

        RoomOptions _options = new RoomOptions();
        _options.MaxPlayers = MAX_PLAYERS;

        Hashtable customProp = new ExitGames.Client.Photon.Hashtable();
        customProp["uuid"] = slotUuid;
        customProp["lobby_room_type"] = IsHighlimit ? (int)ELobbyRoomType.HIGHROLLER : (int)ELobbyRoomType.NORMAL;

        // Listing these two properties for the lobby makes them visible in other clients' room
        // lists, which the matching loop above depends on.
        _options.CustomRoomPropertiesForLobby = new string[] { "uuid", "lobby_room_type" };
        _options.CustomRoomProperties = customProp;
        // Carries the current spin counter into the new room's options.
        _options.SlotSpinIndex = SlotSpinIndex;

        return PhotonNetwork.CreateRoom(roomName, _options, TypedLobby.Default);
    }

    /// <summary>
    /// Joins a known room by its id without any matching, after publishing the full profile,
    /// nickname included.
    /// </summary>
    private bool slotroomEnter(string slotUuid, string roomId, Action<JToken> action)
    {
        this.ActEnterSlot = action;
        this.EnterSlotUuid = slotUuid;

        UpdatePhotonProperty();

        WriteLog("EnterSlot: Join:{0}", new object[] { roomId });
        return PhotonNetwork.JoinRoom(roomId);
    }

    /// <summary>
    /// SlotSpinIndex counts successful spins in the current room; EnterSlot and prvExitToLobby
    /// reset it to 0. IsHighlimit selects the room type sent with spins and room requests.
    /// </summary>
    protected int SlotSpinIndex = 0;
    protected bool IsHighlimit = false;
    /// <summary>
    /// Queued as a fast request, so the popup appears after 5 s. The reply is read from two
    /// parameters, SPIN into jsonData[0] and ASSETS into jsonData[1]. The method returns true
    /// whether or not the spin succeeds.
    /// </summary>
    public bool Spin<T>(string slotUuid, long bet, int spinType, int[] symbolBet, int debug, Action<T> action, int[] debug_stopIndex = null) where T : SpinResponse
    {
        var data = this.MakeArg();
        data[(int)MessageCode.UUID] = slotUuid;
        data[(int)MessageCode.LOBBY_ROOM_TYPE] = IsHighlimit ? (int)ELobbyRoomType.HIGHROLLER : (int)ELobbyRoomType.NORMAL;
        // The bet is sent as an int although the parameter is a long.
        data[(int)MessageCode.BET] = (int)bet;
        if (symbolBet != null)
        {
            data[(int)MessageCode.SYMBOL_BET] = symbolBet;
        }
        data[(int)MessageCode.DEBUG] = (int)debug;
        // The DEBUG_STOP_INDEX key is always present and holds null when no stop indices are
        // given.
        data[(int)MessageCode.DEBUG_STOP_INDEX] = debug_stopIndex;
        data[(int)MessageCode.SPIN_TYPE] = (int)spinType;

        this.SendCustomRequest(OperationCode.Spin, new byte[] { (byte)MessageCode.SPIN, (byte)MessageCode.ASSETS }, data,
            (retCode, jsonData) =>
            {
                WriteLog("OnSpinResult:{0}", new object[] { jsonData == null ? null : jsonData[0] });
                Working = null;

                // A refused spin brings no result to hand on.
                if (action == null || jsonData == null)
                    return;

                // The counter grows only for spins that return a result.
                SlotSpinIndex++;

                var result = JsonUtil.Deserialize<T>(jsonData[0]);

                UserInfoManager.instance.MaxBet = result.MaxBet;

                // Server progressive plus the local delta. For example, 500000 + 120 gives 500120;
                // OnEvent applies the same sum to later progressive updates.
                result.Progressive += result.ProgressiveDelta;

                UserInfoManager.instance.Exp2X = result.Exp2X;

                // Shared user state is updated before the caller's action sees the result.
                UserInfoManager.Point.KeepSpinResult(result);
                action(result);
            }, true);

        return true;
    }

    public bool SelectBonus(string slotUuid, int bonus, Action<JToken> action)
    {
        var data = this.MakeArg();
        data[(int)MessageCode.UUID] = slotUuid;
        data[(int)MessageCode.BONUS] = bonus;

        // The reply is parsed whatever retCode is.
        return SendCustomRequest(OperationCode.SelectBonus, (byte)MessageCode.BONUS, data, (retCode, jsonData) =>
        {
            JToken json = JToken.Parse(jsonData);
            action(json);
        });
    }

    public bool GetProfile(int userId, Action<JToken> action)
    {
        var data = this.MakeArg();
        data[(int)MessageCode.EXTERN_USER_ID] = userId;

        return SendCustomRequest(OperationCode.GetProfile, (byte)MessageCode.PROFILE, data, (retCode, jsonData) =>
        {
            JToken json = JToken.Parse(jsonData);
            action(json);
        });
    }

    /// <summary>
    /// After the server acknowledges, the Photon properties are published again from
    /// UserInfoManager so players in the room see the change.
    /// </summary>
    public bool UpdateProfile(string jsonString, System.Action action)
    {
        var data = this.MakeArg();
        data[(int)MessageCode.PROFILE] = jsonString;

        return SendCustomRequest(OperationCode.UpdateProfile, (byte)MessageCode.SUCCESS, data,
            (retCode, jsonData) =>
            {
                UpdatePhotonProperty();
                action();
            });
    }

    public bool GetPlayerProfile(int playerId, System.Action<PRIVORA.Data.PlayerProfile> action)
    {
        var data = this.MakeArg();
        data[(int)MessageCode.PLAYER_ID] = playerId;

        return this.SendCustomRequest(OperationCode.GetPlayerProfile, (byte)MessageCode.PLAYER_PROFILE, data,
            (retCode, jsonData) =>
            {
                var _profile = JsonUtil.Deserialize<PRIVORA.Data.PlayerProfile>(jsonData);
                action(_profile);
            });
    }

    public bool GetNearPlayer(Action<List<PRIVORA.Data.PlayerProfile>> action)
    {
        var data = this.MakeArg();

        return this.SendCustomRequest(OperationCode.GetNearPlayer, (byte)MessageCode.NEAR_PLAYER, data,
            (retCode, jsonData) =>
            {
                var _nearPlayer = JsonUtil.Deserialize<List<PRIVORA.Data.PlayerProfile>>(jsonData);
                action(_nearPlayer);
            });
    }

    public bool GetFriends(Action<List<PRIVORA.Data.PlayerProfile>> action)
    {
        var data = this.MakeArg();

        return this.SendCustomRequest(OperationCode.GetFriends, (byte)MessageCode.NEAR_PLAYER, data,
            (retCode, jsonData) =>
            {
                // On failure the callback gets null instead of a list; the action reference is
                // dropped after its one call.
                if (retCode != ReturnCode.SUCCESS)
                {
                    action(null);
                    action = null;

                    return;
                }

                var players = JsonUtil.Deserialize<List<PRIVORA.Data.PlayerProfile>>(jsonData);
                action(players);
                action = null;
            });
    }

    /// <summary>
    /// Builds a profile from the properties set by UpdatePhotonProperty or slotEnter. Missing keys
    /// leave default values, and each cast expects the type that was stored.
    /// </summary>
    PRIVORA.Data.PlayerProfile PhotonPlayerToPlayerProfile(PhotonPlayer player)
    {
        PRIVORA.Data.PlayerProfile pp = new PRIVORA.Data.PlayerProfile();
        pp.Nickname = player.NickName;

        var customProperty = player.CustomProperties;
        if (customProperty.ContainsKey("nation"))
            pp.Country = (int)customProperty["nation"];
        if (customProperty.ContainsKey("level"))
            pp.Level = (int)customProperty["level"];
        if (customProperty.ContainsKey("coin"))
            pp.Coin = (long)customProperty["coin"];
        if (customProperty.ContainsKey("picture"))
            pp.Picture = (int)customProperty["picture"];
        if (customProperty.ContainsKey("fb_id"))
            pp.FacebookId = (string)customProperty["fb_id"];
        if (customProperty.ContainsKey("c_id"))
            pp.ChatId = (string)customProperty["c_id"];
        if (customProperty.ContainsKey("user_id"))
            pp.Id = (int)customProperty["user_id"];

        return pp;
    }

    public List<PRIVORA.Data.PlayerProfile> GetRoomUser()
    {
        // otherPlayers leaves out the local player, so the list holds only the other occupants of
        // the room.
        var players = PhotonNetwork.otherPlayers;
        var result = new List<PRIVORA.Data.PlayerProfile>();

        foreach (var player in players)
        {
            result.Add(PhotonPlayerToPlayerProfile(player));
        }

        return result;
    }

    public bool AddFriend(int friendId, System.Action action)
    {
        var data = this.MakeArg();
        data[(int)MessageCode.PLAYER_ID] = friendId;

        return this.SendCustomRequest(OperationCode.AddFriend, (byte)MessageCode.SUCCESS, data,
            (retCode, jsonData) =>
            {
                action();
            });
    }

    public bool RemoveFriend(int friendId, System.Action action)
    {
        var data = this.MakeArg();
        data[(int)MessageCode.PLAYER_ID] = friendId;

        return this.SendCustomRequest(OperationCode.RemoveFriend, (byte)MessageCode.SUCCESS, data,
            (retCode, jsonData) =>
            {
                action();
            });
    }

    public bool AcceptFriend(int friendId, System.Action action)
    {
        var data = this.MakeArg();
        data.Add((int)MessageCode.PLAYER_ID, friendId);

        return this.SendCustomRequest(OperationCode.AcceptFriend, (byte)MessageCode.SUCCESS, data,
            (retCode, jsonData) =>
            {
                action();
            });
    }

    public bool CancelFriend(int friendId, System.Action action)
    {
        var data = this.MakeArg();
        data.Add((int)MessageCode.PLAYER_ID, friendId);

        return this.SendCustomRequest(OperationCode.CancelFriend, (byte)MessageCode.SUCCESS, data,
            (retCode, jsonData) =>
            {
                action();
            });
    }

    public bool LikeUser(int likedUserId, Action<System.DateTime> action)
    {
        var data = this.MakeArg();
        data.Add((int)MessageCode.EXTERN_USER_ID, likedUserId);

        return SendCustomRequest(OperationCode.LikeUser, (byte)MessageCode.LIKE_USER_DATETIME, data,
            (retCode, json) =>
            {
                // The reply must hold a date_time field in a form DateTime.Parse accepts.
                JToken jResult = JToken.Parse(json);

                System.DateTime likedTime = System.DateTime.Parse(jResult["date_time"].ToString());
                action(likedTime);
            });
    }

    public bool GetProductList(Action<Product[]> action)
    {
        var data = this.MakeArg();

        return this.SendCustomRequest(OperationCode.GetProductList, (byte)MessageCode.PRODUCT_LIST, data,
            (retCode, jsonData) =>
            {
                if (retCode == ReturnCode.SUCCESS)
                {
                    var products = JsonUtil.Deserialize<Product[]>(jsonData);
                    action(products);
                }
                else
                {
                    action(null);
                }
            });
    }

    public bool CreateProductPurchase(InAppPurchaseManager.ItemType type, string productName, Action<int> action)
    {
        var data = this.MakeArg();
        data.Add((int)MessageCode.PRODUCT_NAME, productName);
        byte eventCode = 0;

        // The item type picks the create operation, and any type not listed uses the general
        // product purchase.
        switch (type)
        {
            case InAppPurchaseManager.ItemType.ORB:
                eventCode = OperationCode.CreateOrbPurchase;
                break;
            case InAppPurchaseManager.ItemType.BANKRUPT:
                eventCode = OperationCode.CreateBankruptOfferPurchase;
                break;
            case InAppPurchaseManager.ItemType.SEASON:
                eventCode = OperationCode.CREATE_SEASON_PRODUCT_PURCHASE;
                break;
            case InAppPurchaseManager.ItemType.PIGGY:
                eventCode = OperationCode.CREATE_PIGGY_PRODUCT_PURCHASE;
                break;
            default:
                eventCode = OperationCode.CreateProductPurchase;
                break;
        }

        return this.SendCustomRequest(eventCode, (byte)MessageCode.PRODUCT_PURCHASE_ID, data,
            (retCode, productPurchaseId) =>
            {
                // The callback gets the parsed purchase id on success and -1 otherwise.
                if (retCode == ReturnCode.SUCCESS)
                {
                    action(int.Parse(productPurchaseId));
                }
                else
                {
                    action(-1);
                }
            });
    }

    public bool FinishPurchaseProduct(InAppPurchaseManager.ItemType type, ProductPurchase productPurchase, Action<PurchaseResponse> action)
    {
        var data = this.MakeArg();
        data.Add((int)MessageCode.PRODUCT_PURCHASE, JsonUtil.Serialize(productPurchase));
        byte eventCode = 0;

        switch (type)
        {
            case InAppPurchaseManager.ItemType.ORB:
                eventCode = OperationCode.FinishOrbPurchase;
                break;
            case InAppPurchaseManager.ItemType.BANKRUPT:
                eventCode = OperationCode.FinishBankruptOfferPurchase;
                break;
            case InAppPurchaseManager.ItemType.SEASON:
                eventCode = OperationCode.FINISH_SEASON_PRODUCT_PURCHASE;
                break;
            case InAppPurchaseManager.ItemType.PIGGY:
                eventCode = OperationCode.FINISH_PIGGY_PRODUCT_PURCHASE;
                break;
            default:
                eventCode = OperationCode.FinishProductPurchase;
                break;
        }

        return this.SendCustomRequest(eventCode, (byte)MessageCode.PURCHASE_RESULT, data,
            (retCode, jsonData) =>
            {
                // The callback gets null on failure or when no payload arrived.
                if (retCode == ReturnCode.SUCCESS && jsonData != null)
                {
                    PurchaseResponse response = JsonUtil.Deserialize<PurchaseResponse>(jsonData);
                    action(response);
                }
                else
                {
                    action(null);
                }
            });
    }

    public bool FailedPurchaseProduct(InAppPurchaseManager.ItemType type, ProductPurchase productPurchase, Action<bool> action)
    {
        var data = this.MakeArg();
        data.Add((int)MessageCode.PRODUCT_PURCHASE, JsonUtil.Serialize(productPurchase));
        byte eventCode = 0;

        switch (type)
        {
            case InAppPurchaseManager.ItemType.ORB:
                eventCode = OperationCode.FailedOrbPurchase;
                break;
            case InAppPurchaseManager.ItemType.BANKRUPT:
                eventCode = OperationCode.FailedBankruptOfferPurchase;
                break;
            case InAppPurchaseManager.ItemType.SEASON:
                eventCode = OperationCode.FAILED_SEASON_PRODUCT_PURCHASE;
                break;
            case InAppPurchaseManager.ItemType.PIGGY:
                eventCode = OperationCode.FAILED_PIGGY_PRODUCT_PURCHASE;
                break;
            default:
                eventCode = OperationCode.FailedProductPurchase;
                break;
        }

        return this.SendCustomRequest(eventCode, (byte)MessageCode.SUCCESS, data,
            (retCode, jsonData) =>
            {
                // Reports only whether the server accepted the failure notice.
                action(retCode == ReturnCode.SUCCESS);
                action = null;
            });
    }

    public bool PurchaseProduct(int id, Action<JToken> action)
    {
        // The package id is wrapped as a JSON object {"purchase": id} and serialized into the
        // request.
        JObject purchase = new JObject();
        purchase["purchase"] = id;

        var data = this.MakeArg();
        data.Add((int)MessageCode.PACKAGE, JsonUtil.Serialize(purchase));

        return this.SendCustomRequest(OperationCode.Purchase, (byte)MessageCode.PURCHASED, data,
            (retCode, jsonData) =>
            {
                JToken json = JToken.Parse(jsonData);
                action(json);
                action = null;
            });
    }

    public bool GetSaleInfo(Action<JToken> action)
    {
        var data = this.MakeArg();

        return SendCustomRequest(OperationCode.Purchase, (byte)MessageCode.SALE_INFO, data,
            (retCode, jsonData) =>
            {
                JToken json = JToken.Parse(jsonData);
                action(json);
                action = null;
            });
    }

    public bool GetPiggyBankInfo(Action<bool> action)
    {
        var data = this.MakeArg();

        return this.SendCustomRequest(OperationCode.GET_PIGGY_BANK_INFO, (byte)MessageCode.USER_PIGGY_BANK, data,
            (retCode, jsonData) =>
            {
                // The payload is stored in UserInfoManager before retCode is checked. The game
                // view then refreshes its piggy bank status if a GameManager exists.
                UserInfoManager.instance.userPiggy = JsonUtil.Deserialize<UserPiggyBank>(jsonData);

                if (GameManager.instance != null)
                {
                    GameManager.instance.UpdatePiggybankStatus();
                }
                action(retCode == ReturnCode.SUCCESS);
            });
    }

    public bool BreakThePiggyBank(Action<BreakThePiggyBankResponse> action)
    {
        var data = this.MakeArg();

        return this.SendCustomRequest(OperationCode.BREAK_THE_PIGGY_BANK, (byte)MessageCode.BREAK_THE_PIGGY_BANK_RESPONSE, data,
            (retCode, jsonData) =>
            {
                action(JsonUtil.Deserialize<BreakThePiggyBankResponse>(jsonData));
            });
    }

    public bool GetPiggyBankList(Action<PiggyBank[]> action)
    {
        var data = this.MakeArg();

        return this.SendCustomRequest(OperationCode.GET_PIGGY_BANK_LIST, (byte)MessageCode.PIGGY_BANK_LIST, data,
            (retCode, jsonData) =>
            {
                action(JsonUtil.Deserialize<PiggyBank[]>(jsonData));
            });
    }

    public bool GetSpecialBonusInfo(Action<string> action)
    {
        var data = this.MakeArg();

        return this.SendCustomRequest(OperationCode.GetSpecialBonusInfo, (byte)MessageCode.SPECIAL_BONUS_INFO, data,
            (retCode, jsonData) =>
            {
                UserInfoManager.instance.specialBonusInfo = JsonUtil.Deserialize<PRIVORA.Data.SpecialBonus>(jsonData);
                action(jsonData);
            });
    }

    public bool CollectSpecialBonus(PRIVORA.Data.SpecialBonus specialBonus, Action<string> action)
    {
        var data = this.MakeArg();

        // The client's copy of the bonus is sent back, with coin and the time values converted to
        // strings.
        JObject specialBonusData = new JObject();
        specialBonusData["available"] = specialBonus.IsAvailable;
        specialBonusData["coin"] = specialBonus.Coin.ToString();
        specialBonusData["min_second"] = specialBonus.MinSecond;
        specialBonusData["elapsed"] = specialBonus.ElapsedTime.ToString();
        specialBonusData["remaining"] = specialBonus.RemainingTimeToNext.ToString();

        data.Add((int)MessageCode.SPECIAL_BONUS_INFO, JsonUtil.Serialize(specialBonusData));

        return this.SendCustomRequest(OperationCode.CollectSpecialBonus, (byte)MessageCode.SPECIAL_BONUS_RESULT, data,
            (retCode, jsonData) =>
            {
                action(jsonData);
            });
    }

    public bool Lottery(Lottery lottery, Action<JToken> action)
    {
        var data = this.MakeArg();

        data.Add((int)MessageCode.BET_LOTTERY, JsonUtil.Serialize(lottery));

        return this.SendCustomRequest(OperationCode.Lottery, (byte)MessageCode.LOTTERY_RESULT, data,
            (retCode, jsonData) =>
            {
                JToken json = JToken.Parse(jsonData);
                action(json);
            });
    }

    public bool GetWinLotteryInfo(Action action)
    {
        var data = this.MakeArg();

        return this.SendCustomRequest(OperationCode.GetWinLotteryInfo, (byte)MessageCode.SUCCESS, data,
            (retCode, jsonData) =>
            {
                action();
            });
    }

    public bool CreateClub(System.Action action)
    {
        var data = this.MakeArg();

        return this.SendCustomRequest(OperationCode.CreateClub, (byte)MessageCode.SUCCESS, data,
            (retCode, jsonData) =>
            {
                action();
            });
    }

    public bool JoinClub(System.Action action)
    {
        var data = this.MakeArg();

        return this.SendCustomRequest(OperationCode.JoinClub, (byte)MessageCode.SUCCESS, data,
            (retCode, jsonData) =>
            {
                action();
            });
    }

    public bool ExitClub(System.Action action)
    {
        var data = this.MakeArg();

        return this.SendCustomRequest(OperationCode.ExitClub, (byte)MessageCode.SUCCESS, data,
            (retCode, jsonData) =>
            {
                action();
            });
    }

    public bool DeleteClub(System.Action action)
    {
        var data = this.MakeArg();

        return this.SendCustomRequest(OperationCode.DeleteClub, (byte)MessageCode.SUCCESS, data,
            (retCode, jsonData) =>
            {
                action();
            });
    }

    /// <summary>
    /// Starts leaving the slot room unless another step is marked in Working. In that case it
    /// returns false and a queued ExitSlotMessage stays READY. It clears the slot uuid and spin
    /// counter before leaving.
    /// </summary>
    protected bool prvExitToLobby(Action<JToken> action)
    {
        if (Working != null)
        {
            Debug.Log("Working:" + Working);
            return false;
        }

        this.ActExitToLobby = action;
        this.Working = "ExitToLobby";
        EnterSlotUuid = null;
        SlotSpinIndex = 0;

        // When LeaveRoom cannot start, OnLeftRoom will not follow, so the exit is completed here.
        if (PhotonNetwork.LeaveRoom(true) == false)
        {
            if (currentMessage is ExitSlotMessage)
            {
                // GetLobbyStatus queues a new request behind this message. Marking it DONE
                // afterwards lets the coroutine dequeue this one and send the status request next.
                GetLobbyStatus(((ExitSlotMessage)currentMessage).responseAction);
                currentMessage.RecieveState = DONE;
            }
        }

        return true;
    }

    /// <summary>
    /// Completes through OnJoinedLobby or OnReceivedRoomListUpdate, whichever runs ActEnterLobby
    /// first.
    /// </summary>
    protected bool prvEnterLobby(Action action)
    {
        this.ActEnterLobby = action;
        return PhotonNetwork.networkingPeer.OpJoinLobby(null);
    }

    public bool UpdateFacebookUserInfo(string jsonString, Action<FacebookResponse> actUpdateFacebook)
    {
        var data = this.MakeArg();
        data.Add((int)MessageCode.FACEBOOK, jsonString);

        return this.SendCustomRequest(OperationCode.UpdateFacebookUserInfo, (byte)MessageCode.FACEBOOK_PROFILE, data, (retCode, jsonData) =>
        {
            // On failure the callback is not run.
            if (retCode == ReturnCode.SUCCESS)
            {
                FacebookResponse data1 = Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookResponse>(jsonData);
                actUpdateFacebook(data1);
            }
        });
    }

    public bool GetFreeBankruptOffer(int productId, System.Action<long> action)
    {
        var data = this.MakeArg();
        data.Add((int)MessageCode.PRODUCT_ID, productId);

        return this.SendCustomRequest(OperationCode.GetFreeBankruptOffer, (byte)MessageCode.LAST_BUY_THE_COIN, data, (retCode, jsonData) =>
        {
            long lResult = 0;
            // TryParse leaves 0 when the payload is null or not a number; for example "2500" gives
            // 2500.
            long.TryParse(jsonData, out lResult);

            action(lResult);
        });
    }

    public bool SelectBankruptOffer(int productId, System.Action<bool> action)
    {
        Dictionary<byte, object> data = this.MakeArg();
        data.Add((int)MessageCode.PRODUCT_ID, productId);

        return this.SendCustomRequest(OperationCode.SelectBankruptOffer, (byte)MessageCode.SUCCESS, data, (retCode, jsonData) =>
        {
            action(retCode == ReturnCode.SUCCESS);
        });
    }

    public bool CollectDailyBonus(System.Action action)
    {
        var data = this.MakeArg();
        return this.SendCustomRequest(OperationCode.CollectDailyBonus, (byte)MessageCode.DAILY_BONUS, data, (retCode, jsonData) =>
        {
            action();
        });
    }

    public bool CollectLottery(List<LotteryDrawResult> results, System.Action action)
    {
        Dictionary<byte, object> data = this.MakeArg();
        data.Add((int)MessageCode.LOTTERY_DRAW_RESULT, JsonUtil.Serialize(results));

        return this.SendCustomRequest(OperationCode.CollectLottery, (byte)MessageCode.SUCCESS, data, (retCode, jsonData) =>
        {
            action();
        });
    }

    public bool CollectWheel(System.Action<WheelResult> action)
    {
        var data = this.MakeArg();

        return this.SendCustomRequest(OperationCode.CollectWheel, (byte)MessageCode.WHEEL_RESULT, data, (retCode, jsonData) =>
        {
            action(JsonUtil.Deserialize<WheelResult>(jsonData));
        });
    }

    /// <summary>
    /// Stores the lobby state in UserInfoManager. Casting the string to JToken wraps the raw text
    /// as a string value and does not parse it.
    /// </summary>
    bool GetLobbyStatus(Action<JToken> action)
    {
        var data = this.MakeArg();

        return SendCustomRequest(OperationCode.GetLobbyStatus, (byte)MessageCode.LOBBY_STATUS, data,
            (retCode, jsonData) =>
            {
                UserInfoManager.instance.Deserialize(jsonData);

                action((JToken)jsonData);
            });
    }

	public bool UpdatePicture(int picture, System.Action<int> action)
	{
		var data = this.MakeArg();
		data.Add((int)MessageCode.PICTURE, picture);

		return this.SendCustomRequest(OperationCode.UpdatePicture, (byte)MessageCode.PICTURE, data, (retCode, jsonData) =>
		{
			// On failure the callback gets 0.
			if (retCode != ReturnCode.SUCCESS)
            {
                action(0);
                return;
            }

            int result = int.Parse(jsonData);
			NetworkManager.WriteLog("OnUpdatePicture({0})", result);
			// The server's value is stored and published, but the callback receives the number
			// that was requested.
			UserInfoManager.Profile.Picture = int.Parse(jsonData);
			UpdatePhotonProperty();

			action(picture);

        });
	}

	public bool GetBankruptOffer(string slotUuid, long bet, Action<List<BankruptOffer>> action)
	{
		var data = this.MakeArg();
		data.Add((int)MessageCode.UUID, slotUuid);
		data.Add((int)MessageCode.BET, bet);

		return this.SendCustomRequest(OperationCode.GetBankruptOffer, (byte)MessageCode.BANKRUPT_OFFER, data, (retCode, jsonData) =>
		{
			List<BankruptOffer> list = JsonUtil.Deserialize<List<BankruptOffer>>(jsonData);
			action(list);
		});
	}

	public bool UpdateFirstBuyViewCount(Action action)
	{
		var data = this.MakeArg();
		return this.SendCustomRequest(OperationCode.UpdateFirstBuyViewCount, (byte)MessageCode.SUCCESS, data, (_1, _2) => {action();});
	}

	public bool SubscribeSubscription(int subscriptionId, System.Action action)
	{
		var data = this.MakeArg();
		data.Add((int)MessageCode.SUBSCRIPTION_ID, subscriptionId);
		return this.SendCustomRequest(OperationCode.SubscribeSubscription, (byte)MessageCode.SUCCESS, data, (_1, _2) => {action();});
	}


	public bool GetShopBonusInfo(Action<PRIVORA.Data.ShopBonus> action)
	{
		var data = this.MakeArg();
		return this.SendCustomRequest(OperationCode.GetShopBonusInfo, (byte)MessageCode.SHOP_BONUS_INFO, data, (retCode, jsonData) =>
		{
			PRIVORA.Data.ShopBonus shopBonus = JsonUtil.Deserialize<PRIVORA.Data.ShopBonus>(jsonData);
			action(shopBonus);
		});
	}

	public bool CollectShopBonus(PRIVORA.Data.ShopBonus oldBonus, Action<PRIVORA.Data.ShopBonus> action)
	{
		var data = this.MakeArg();
		data.Add((int)MessageCode.SHOP_BONUS_INFO, JsonUtil.Serialize(oldBonus));
		return this.SendCustomRequest(OperationCode.CollectShopBonus, (byte)MessageCode.SHOP_BONUS_INFO, data, (retCode, jd) =>
		{
			PRIVORA.Data.ShopBonus newBonus = JsonUtil.Deserialize<PRIVORA.Data.ShopBonus>(jd);
			action(newBonus);
		});
	}

	public bool CreateUserQuestion(UserQuestion userQuestion, Action action)
	{		
		var data = this.MakeArg();
		data.Add((int)MessageCode.USER_QUESTION, JsonUtil.Serialize(userQuestion));

		return this.SendCustomRequest(OperationCode.CreateUserQuestion, (byte)MessageCode.SUCCESS, data, (retCode, jd) =>
		{
			action();
		});
	}

	public bool GetUserQuestionWithAnswer(Action<List<UserQuestionAnswer>> action)
	{
		var data = this.MakeArg();

		return this.SendCustomRequest(OperationCode.GetUserQuestionWithAnswer, (byte)MessageCode.USER_QUESTION_ANSWER, data, (retCode, jsonString) =>
		{
			List<UserQuestionAnswer> list = JsonUtil.Deserialize<List<UserQuestionAnswer>>(jsonString);
			action(list);
		});
	}


	public bool CollectQuestionRewardCoin(int userQuestionId, Action action)
	{
		var data = this.MakeArg();
		data.Add((int)MessageCode.USER_QUESTION_ID, userQuestionId);

		return this.SendCustomRequest(OperationCode.CollectQuestionRewardCoin, (byte)MessageCode.SUCCESS, data, (retCode, jsonString) =>
		{
			action();
		});
	}

	public bool GetUserMailList(Action<UserMail[]> action)
	{
		var data = MakeArg();
		return this.SendCustomRequest(OperationCode.GET_USER_MAIL_LIST, (byte)MessageCode.USER_MAIL_LIST, data, (retCode, jsonString) =>
		{
			UserMail[] userMails = null;
			// A failed or empty reply gives the callback null.
			if (retCode == ReturnCode.SUCCESS && jsonString != null)
			{
				userMails = JsonConvert.DeserializeObject<UserMail[]>(jsonString);
			}

			action(userMails);
		});
	}

	public bool CheckUserMail(int mailID, bool isNotice)
	{
		var data = MakeArg();
		data.Add((int)MessageCode.USER_MAIL_ID, mailID);
		data.Add((int)MessageCode.USER_MAIL_IS_NOTICE, isNotice);

		// The callback is empty, but the request is still queued, and the requests behind it wait
		// for its reply.
		return this.SendCustomRequest(OperationCode.CHECK_USER_MAIL, (byte)MessageCode.SUCCESS, data, (retCode, jsonString) =>
		{
		});
	}

	public bool RecieveCoinToMail(int mailID, bool isNotice, System.Action<int, long> action)
	{
		var data = MakeArg();
		data.Add((int)MessageCode.USER_MAIL_ID, mailID);
		data.Add((int)MessageCode.USER_MAIL_IS_NOTICE, isNotice);

		return this.SendCustomRequest(OperationCode.CHECK_COIN_TO_MAIL, (byte)MessageCode.CHECK_COIN_TO_MAIL, data, (retCode, jsonString) =>
		{
			long coin = 0;

			// The callback gets the return code and the new coin total, which is 0 unless the call
			// succeeded.
			if (retCode == ReturnCode.SUCCESS)
			{
				JToken jResult = JToken.Parse(jsonString);
				coin = (long)jResult["new_coin"];
			}

			action(retCode, coin);
		});
	}

	public bool DeleteMail(int mailID, bool isNotice)
	{
		var data = MakeArg();
		data.Add((int)MessageCode.USER_MAIL_ID, mailID);
		data.Add((int)MessageCode.USER_MAIL_IS_NOTICE, isNotice);

		return this.SendCustomRequest(OperationCode.DELETE_USER_MAIL, (byte)MessageCode.SUCCESS, data, (retCode, jsonString) =>
		{
		});
	}

	public void FirstBuyPopup(System.Action<FirstBuyOffer> action)
	{
		var data = this.MakeArg();
		this.SendCustomRequest(OperationCode.FIRST_BUY_POPUP, (byte)MessageCode.FIRST_BUY_OFFER, data, (retCode, jsonString) =>
		{
			// On failure the callback gets null.
			if (retCode == ReturnCode.SUCCESS)
			{
				FirstBuyOffer result = JsonConvert.DeserializeObject<FirstBuyOffer>(jsonString);
				action(result);
			}
			else
			{
				action(null);
			}
		});
	}

	public void GetSeasonOfferInfo(System.Action<SeasonOffer> action)
	{
		var data = this.MakeArg();
		this.SendCustomRequest(OperationCode.GET_SEASON_OFFER_INFO, (byte)MessageCode.SEASON_OFFER, data, (retCode, jsonString) =>
		{
			// On failure the callback gets null.
			if (retCode == ReturnCode.SUCCESS)
			{
				SeasonOffer result = JsonConvert.DeserializeObject<SeasonOffer>(jsonString);
				action(result);
			}
			else
			{
				action(null);
			}
		});
	}

	public void DidRateUs()
	{
		var data = this.MakeArg();
		this.SendCustomRequest(OperationCode.DID_RATE_US, (byte)MessageCode.SUCCESS, data, (retCode, jsonString) =>
		{
		});
	}

	public void PaymentWelcomeReward(System.Action<long> action)
	{
		var data = this.MakeArg();
		this.SendCustomRequest(OperationCode.PAYMENT_WELCOME_REWARD, (byte)MessageCode.LAST_BUY_THE_COIN, data, (retCode, jsonString) =>
		{
			long rewardCoin;
			// A null or non-numeric payload leaves rewardCoin at 0.
			long.TryParse(jsonString, out rewardCoin);
			action(rewardCoin);
		});
	}

	public void CreateQnA(int category, string email, int reply_id, string message, System.Action action)
	{
		var data = this.MakeArg();
		data.Add((int)MessageCode.CREATE_QNA, JsonUtil.Serialize(new CreateQnARequest(category, email, reply_id, message)));
		this.SendCustomRequest(OperationCode.CREATE_QNA, (byte)MessageCode.SUCCESS, data, (retCode, jsonString) =>
		{
			action();
		});
	}

	public void GetQnAList(System.Action<QnATopic[]> action)
	{
		var data = this.MakeArg();
		this.SendCustomRequest(OperationCode.GET_QNA_LIST, (byte)MessageCode.QNA_LIST, data, (retCode, jsonString) =>
		{
			action(JsonUtil.Deserialize<QnATopic[]>(jsonString));
		});
	}

	public void GetFAQList(System.Action<GetFAQListResponse> action)
	{
		var data = this.MakeArg();
		this.SendCustomRequest(OperationCode.GET_FAQ_LIST, (byte)MessageCode.FAQ_LIST, data, (retCode, jsonString) =>
		{
			action(JsonUtil.Deserialize<GetFAQListResponse>(jsonString));
		});
	}

	public void CollectQnARewardCoin(int topicId, System.Action<long> action)
	{
		var data = this.MakeArg();
		data.Add((int)MessageCode.TOPIC_ID, topicId);
		this.SendCustomRequest(OperationCode.COLLECT_QNA_REWARD_COIN, (byte)MessageCode.LAST_BUY_THE_COIN, data, (retCode, jsonString) =>
		{
			long rewardCoin = 0;
			// A null or non-numeric payload leaves rewardCoin at 0.
			long.TryParse(jsonString, out rewardCoin);
			action(rewardCoin);
		});
	}

	public void DeleteQnA(int topicId, int topicStatus, System.Action action)
	{
		var data = this.MakeArg();
		data.Add((int)MessageCode.TOPIC_ID, topicId);
		data.Add((int)MessageCode.TOPIC_STATUS, topicStatus);
		this.SendCustomRequest(OperationCode.DELETE_QNA, (byte)MessageCode.SUCCESS, data, (retCode, jsonString) =>
		{
			action();
		});
	}

	public void ReadQnAAnswerMessage(int topicId, System.Action action)
	{
		var data = this.MakeArg();
		data.Add((int)MessageCode.TOPIC_ID, topicId);
		this.SendCustomRequest(OperationCode.READ_QNA_ANSWER_MESSAGE, (byte)MessageCode.SUCCESS, data, (retCode, jsonString) =>
		{
			action();
		});
	}

	public void GetEventCoupon(Action<CouponEvent> action)
	{
		var data = this.MakeArg();
		this.SendCustomRequest(OperationCode.GET_EVENT_COUPON, (byte)MessageCode.EVENT_COUPON, data, (retCode, jsonString) =>
		{
			CouponEvent info = JsonUtil.Deserialize<CouponEvent>(jsonString);
			action(info);
		});
	}

	public void ReceiveEventCoupon(Action<UserCoupon> action)
	{
		var data = this.MakeArg();
		this.SendCustomRequest(OperationCode.RECEIVE_EVENT_COUPON, (byte)MessageCode.USER_COUPON, data, (retCode, jsonString) =>
		{
			UserCoupon info = JsonUtil.Deserialize<UserCoupon>(jsonString);
			action(info);
		});
	}

	public void SetUserPushOnOff(bool b)
	{
		var data = this.MakeArg();
		data.Add((int)MessageCode.USER_PUSH, b);
		// The empty callback still holds the queue until the server answers.
		this.SendCustomRequest(OperationCode.SET_USER_PUSH_ON_OFF, (byte)MessageCode.SUCCESS, data, (retCode, jsonString) =>
		{

		});
	}

    public void SetActionLog()
    {
        var data = this.MakeArg();
        Debug.Log("NetworkManager::SetActionLog" + JsonConvert.SerializeObject(data));
        // Sent directly and unreliably, outside the queue, with only the pending log entries as
        // content; no reply is handled.
        PhotonNetwork.networkingPeer.OpCustom(OperationCode.SET_ACTION_LOG, data, false);
    }

    public void SetAgreeLicense()
    {
        var data = this.MakeArg();
        Debug.Log("NetworkManager::SetAgreeLicense" + JsonConvert.SerializeObject(data));
        this.SendCustomRequest(OperationCode.SET_AGREE_LICENSE, (byte)MessageCode.SUCCESS, data, (retCode, jsonString) =>
        {

        });
    }

    /// <summary>
    /// Every request dictionary starts with the pending action-log entries, taken from LogQueue as
    /// a JSON string. Callers then add their own keys.
    /// </summary>
    private Dictionary<byte, object> MakeArg()
    {
        var data = new Dictionary<byte, object>();
        data.Add((int)MessageCode.ACTION_LOG, LogQueue.PopToJsonString());
        return data;
    }

    #endregion

    #region ACTION_LOG

    public static ActionLog.CATEGORY CURRENT_CATEGORY
    {
        get
        {
            // Scenes are checked in a fixed order, and GetSceneByName is valid only for a loaded
            // scene, so Intro wins over Lobby and Lobby over SlotScene when several are loaded.
            var init = SceneManager.GetSceneByName("Intro");
            if (init.IsValid())
            {
                return ActionLog.CATEGORY.INIT;
            }
            var lobby = SceneManager.GetSceneByName("Lobby");
            if (lobby.IsValid())
            {
                return ActionLog.CATEGORY.LOBBY;
            }
            var slot = SceneManager.GetSceneByName("SlotScene");
            if (slot.IsValid())
            {
                return ActionLog.CATEGORY.SLOT;
            }
            return ActionLog.CATEGORY.UNKNOWN;
        }
    }

    /// <summary>
    /// Packs the action into bits 8 and above and the category into the low 8 bits; for example,
    /// action 2 with category 1 gives (2&lt;&lt;8)|1 = 513. Nothing is logged before instance
    /// exists.
    /// </summary>
    public static void Log(ActionLog.CATEGORY category, ActionLog.ACTION action, string extra = "")
    {
        if (instance != null)
        {
            ActionLog log = new ActionLog();
            log.type = (((short)action) << 8) | (((byte)category) & 0xFF);
            log.Extra = extra;
            log.TimeMillis = Util.CurrentTimeMillis;

            instance.LogQueue.Push(log);
        }
    }
	#endregion

	/// <summary>
	/// p[0] is the short return code and p[1] the JSON payload. Return codes not listed below do
	/// nothing.
	/// </summary>
	public void OnLoginResult(object[] p)
	{
		short retCode = (short)p[0];
		string json = (string)p[1];
		Debug.Log("Recieve Response");
		switch (retCode)
		{
		case ReturnCode.SUCCESS:
			WriteLog("OnLoginResult({0})", json);
			// State becomes LOGGED_IN even when ActLogin is null, and in that case the profile is
			// not deserialized.
			this.State = Status.LOGGED_IN;
			if (this.ActLogin == null)
				break;

			UserInfoManager.instance.Deserialize(json);

			this.ActLogin(true, false, null);
			break;

		case ReturnCode.ALREADY_ONLINE:
			this.ActLogin(false, true, null);
			break;

		case ReturnCode.EVENT_SERVER_ERROR:
			// The payload is an integer code shown as the popup text. ActLogin is not called, so
			// the login caller gets no answer in this case.
			int code = int.Parse(json);
			Singleton<UIManager>.a.OpenPopup_OneBtn(code.ToString(), null, null, null);
			break;

		case ReturnCode.MAINTENANCE:
			// This popup and the forced-update one stop InitWaitTimer from adding the
			// connect-failed popup.
			Singleton<UIManager>.a.OpenPopup<UIPopup_Maintenance>();
			this.ActLogin(false, false, null);
			break;

		case ReturnCode.FORCE_UPDATE_VERSION:
			Singleton<UIManager>.a.OpenPopup("UIPopup_ForceUpdateVersion");
			this.ActLogin(false, false, null);
			break;
		}
	}

    public void OnEventLike(int LikeSenderUserId)
    {
        WriteLog("OnEventLike: {0}", LikeSenderUserId);
        if (GameManager.instance != null)
        {
            GameManager.instance.OnEventLike(LikeSenderUserId);
        }
    }

    public void OnEventDisconnectByDuplicate()
    {
        WriteLog("OnEventDisconnectByDuplicate");
        UIManager.DisconnectByDuplicate();
    }

	public void OnEvent(object[] codeAndMsg)
	{
		// codeAndMsg[0] holds the event code and codeAndMsg[1] the content dictionary.
		byte eventCode = (byte)codeAndMsg[0];
		var content = codeAndMsg[1] as Dictionary<byte, object>;

		switch (eventCode)
		{
			case (byte)EventCode.SLOT_PROGRESSIVE_INFO:
				if (content.ContainsKey((byte)MessageCode.JACKPOT_INFO_LIST))
				{
					if (Config.a.IsProgressiveDebug)
						Debug.Log("OnEvent::EventCode.SlotJackpotInfo=" + content[(byte)MessageCode.JACKPOT_INFO_LIST].ToString());

					// The jackpot list reaches the lobby only while the game is in LOBBY; at other
					// times it is dropped.
					if (GameManager.instance != null && GameManager.instance.CurrentState == GameManager.GameState.LOBBY)
					{
						LobbyLogic.instance.SetJackpotProgressive(JsonUtil.Deserialize<SlotJackpotInfo[]>(content[(byte)MessageCode.JACKPOT_INFO_LIST].ToString()));
					}
				}
				break;
			case (byte)EventCode.SLOT_PROGRESSIVE:
				if (content.ContainsKey((byte)MessageCode.SLOT_PROGRESSIVE))
				{
					long progressive = (long)content[(byte)MessageCode.SLOT_PROGRESSIVE];
					if (GameManager.instance.CurrentState == GameManager.GameState.SLOT)
					{
						// Server total plus local delta, for example 800000 + 50 = 800050, then
						// the slot view refreshes.
						BaseSlotManager.a.SpinResult.Progressive = progressive + BaseSlotManager.a.SpinResult.ProgressiveDelta;
						BaseSlotManager.a.UpdateOnProgressive(false);
					}

					if (Config.a.IsProgressiveDebug)
						Debug.Log("OnEvent::EventCode.SlotProgressive=" + progressive);
				}
				break;

			default:
				Debug.LogWarning("Warning: Unhandled event " + eventCode + ". Set PhotonNetwork.OnEventCall.");
				break;
		}
	}

    #region EVENT CALLBACKS

    public override void OnConnectedToPhoton()
    {
        WriteLog("OnConnectedToPhoton");
    }

    /// <summary>
    /// Also runs when Photon returns to the master server after leaving a room, and the
    /// TRANSITION_GM case then goes on to the lobby. Any other state throws.
    /// </summary>
    public override void OnConnectedToMaster()
    {
        NetworkManager.WriteLog("OnConnectedToMaster");

        if (this.State != Status.NOT_CONNECTED && this.State != Status.TRANSITION_GM)
        {
            string msg = string.Format("Invalid State:{0}", this.State);
            WriteLog(msg);
            throw new Exception(msg);
        }

        if (this.State == Status.NOT_CONNECTED)
        {
            this.Working = null;
            this.State = Status.CONNECTED;
            if (this.ActConnect != null)
            {
                this.ActConnect(true);
                // The delegate is cleared so that each connection attempt is answered once.
                this.ActConnect = null;
            }
        }
        else if (this.State == Status.TRANSITION_GM)
        {
            PhotonNetwork.networkingPeer.OpJoinLobby(null);
        }
    }

    public override void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        WriteLog("OnFailedToConnectToPhoton");
        // State is left unchanged; Connect only starts an attempt from NOT_CONNECTED.
        this.Working = null;

        if (this.ActConnect != null)
        {
            this.ActConnect(false);
            this.ActConnect = null;
        }
    }

    public override void OnConnectionFail(DisconnectCause cause)
    {
        WriteLog("OnConnectionFail");
        this.Working = null;
        this.State = Status.NOT_CONNECTED;

        if (this.ActConnect != null)
        {
            this.ActConnect(false);
            this.ActConnect = null;
        }

        // Automatic reconnection starts only after a completed first login, and only when no
        // reconnection loop is already running.
        if (bInitLogined == true && bReConnectSuccess == true)
        {
            StartCoroutine("ConnectionRountine");
        }
    }

    public override void OnDisconnectedFromPhoton()
    {
        WriteLog("OnDisconnectedFromPhoton");
        this.Working = null;
        this.State = Status.NOT_CONNECTED;

        if (this.ActConnect != null)
        {
            this.ActConnect(false);
            this.ActConnect = null;
        }

        // After a first login the reconnection loop takes over. Before one, the connect-failed
        // popup appears at once.
        if (bInitLogined == true)
        {
            if (bReConnectSuccess)
                StartCoroutine("ConnectionRountine");
        }
        else
        {
            if (connectPopup == null)
            {
                connectPopup = UIPopup_ConnectFailed.Create();
            }
        }
    }

    /// <summary>
    /// Continues the enter-slot step. GetSlotDetail is sent directly, not queued, because a queued
    /// EnterSlotMessage is waiting for its reply and would block a request placed behind it.
    /// </summary>
    public override void OnJoinedRoom()
    {
        NetworkManager.WriteLog("OnJoinedRoom");
        this.State = Status.IN_SLOT;

        META.Chat.ChatManager.EnterGameRoom(PhotonNetwork.room.Name);

        var data = this.MakeArg();
        data[(int)MessageCode.UUID] = EnterSlotUuid;
        data[(int)MessageCode.LOBBY_ROOM_TYPE] = IsHighlimit ? (int)ELobbyRoomType.HIGHROLLER : (int)ELobbyRoomType.NORMAL;
        PhotonNetwork.networkingPeer.OpCustom(OperationCode.GetSlotDetail, data, true);
    }

    /// <summary>
    /// p[0] is the return code and p[1] the slot detail JSON. It completes the queued
    /// EnterSlotMessage or, on the reconnection path, ActEnterSlot.
    /// </summary>
    public void OnSlotDetail(object[] p)
    {
        var retCode = (short)p[0];
        var jsonData = (string)p[1];
        NetworkManager.WriteLog("OnSlotDetail:{0}", new object[] { jsonData });

        this.Working = null;

        JToken json = JToken.Parse(jsonData);
        // The room user list is refreshed here, since OnJoinedRoom has already set State to
        // IN_SLOT.
        PrvUpdateRoomUser();

        if (currentMessage is EnterSlotMessage)
        {
            ((EnterSlotMessage)currentMessage).responseAction(json);
            currentMessage.RecieveState = DONE;
        }
        else if (this.ActEnterSlot != null)
        {
            this.ActEnterSlot(json);
            this.ActEnterSlot = null;
        }
        else
        {
            Debug.LogError("NetworkManager:Error === EnterSlot Receive ");
        }
    }

    /// <summary>
    /// Joining from a login or lobby state completes a lobby request. Joining after leaving a room
    /// completes an exit by first fetching the lobby status.
    /// </summary>
    public override void OnJoinedLobby()
    {
        NetworkManager.WriteLog("OnJoinedLobby");
        if (this.State == Status.LOGGED_IN || this.State == Status.IN_LOBBY)
        {
            this.State = Status.IN_LOBBY;
            if (currentMessage is LobbyInMessage)
            {
                ((LobbyInMessage)currentMessage).responseAction();
                currentMessage.RecieveState = DONE;
                // The same action is ActEnterLobby, which the room list update would run again.
                this.ActEnterLobby = null;
            }
            else if (this.ActEnterLobby != null)
            {
                this.ActEnterLobby();
                this.ActEnterLobby = null;
            }
            else
            {
                Debug.LogError("NetworkManager:Error === Enter Lobby Receive Error");
            }
        }
        else if (this.State == Status.TRANSITION_GM)
        {
            this.State = Status.IN_LOBBY;

            if (currentMessage is ExitSlotMessage)
            {
                // The caller's action gets its result when the queued status request returns, not
                // now.
                GetLobbyStatus(((ExitSlotMessage)currentMessage).responseAction);
                currentMessage.RecieveState = DONE;
            }
            else if (this.ActExitToLobby != null)
            {
                GetLobbyStatus(this.ActExitToLobby);
                this.ActExitToLobby = null;
            }
            else
            {
                Debug.LogError("NetworkManager:Error === Exit Slot Receive Error");
            }
        }
    }

    public override void OnLeftLobby()
    {
        NetworkManager.WriteLog("OnLeftLobby");
        // Marks the move from lobby toward a room. OnPhotonJoinRoomFailed reverts it to IN_LOBBY.
        this.State = Status.TRANSITION_MG;
    }

    public override void OnLeftRoom()
    {
        NetworkManager.WriteLog("OnLeftRoom");
        // Photon then returns to the master server, which leads to OnConnectedToMaster's
        // TRANSITION_GM branch and a lobby join.
        this.State = Status.TRANSITION_GM;

        META.Chat.ChatManager.ExitGameRoom();
    }

    void PrvUpdateRoomUser()
    {
        // The room user list is updated only while State is IN_SLOT.
        if (this.State != Status.IN_SLOT)
        {
            return;
        }

        try
        {
            var list = GetRoomUser();
            UserInfoManager.instance.SetRoomUserList(list);
            GameManager.instance.UpdateFriends(list);
        }
        catch (Exception e)
        {
            // Exceptions are logged and swallowed so this Photon callback does not fail.
            Debug.Log(e.ToString());
        }
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        PrvUpdateRoomUser();
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        PrvUpdateRoomUser();
    }

    public override void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {
        // Element 0 is the player whose properties changed, element 1 the changed properties.
        var propsPlayer = playerAndUpdatedProps[0] as PhotonPlayer;
        var props = playerAndUpdatedProps[1] as System.Collections.Hashtable;

        GameManager.instance.OnRoomPlayerPropertyChanged(propsPlayer, props);
    }

    /// <summary>
    /// Second completion path for ActEnterLobby. After a reconnection, State is CONNECTED,
    /// OnJoinedLobby's state check does not pass, and the lobby delegate runs here.
    /// </summary>
    public override void OnReceivedRoomListUpdate()
    {
        Debug.Log("!!!OnReceivedRoomListUpdate!!!");
        if (ActEnterLobby != null)
        {
            ActEnterLobby();
            ActEnterLobby = null;
        }
    }

    public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        var retCode = (short)codeAndMsg[0];
        var msg = (string)codeAndMsg[1];

        Debug.Log("!!!OnPhotonJoinRoomFailed!!!");
        this.Working = null;
        // A join that failed from the lobby returns State to IN_LOBBY.
        if (this.State == Status.TRANSITION_MG)
        {
            this.State = Status.IN_LOBBY;
        }
        if (retCode == ErrorCode.GameDoesNotExist)//32758
        {
            // Clear drops the queue, including the waiting EnterSlotMessage, before the dialog
            // sends the game back to the lobby.
            Clear();
            UIManager.JoinRoomFailedDialog(()=> {
                GameManager.instance.BackToLobby();
            });
        }
        else if(retCode == ErrorCode.GameFull)//32765
        {//방입장인데 못들어감
            Clear();
            UIManager.NovacancyDialog(() => {
                GameManager.instance.BackToLobby();
            });
        }
    }
    #endregion
}
