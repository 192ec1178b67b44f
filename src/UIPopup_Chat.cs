/*
 * Shows game-room chat in a popup: an infinite scroll view displays the current channel's
 * messages, and an input field sends new ones through ChatManager. Awake binds the UI and switches
 * to the game-room channel. Init can switch channel and scrolls to the newest messages, and Update
 * keeps the content height in step with ChatManager's total message count while the popup is
 * active. A static lookup returns one message of the current channel by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using PRIVORA.Data;
using META.Chat;

public class UIPopup_Chat : UIPopup
{
	private static UIPopup_Chat instance;

	// --------------------------------------
	// 채팅
	public RenbeVik.InfinityScrollView.InfinityScrollView ScrollView;
	/// <summary>
	/// Set overwrites this with ChatManager.GameRoomChannel during Awake.
	/// </summary>
	public static string CurrentChannel = "abcd";
	public GameObject InputField;        // 채팅입력필드

	// 채널 선택
	// -------------------------------------------
	private GameObject ChannelView;

	protected override void Awake()
	{
		base.Awake();

		instance = this;

		ScrollView = transform.Find<RenbeVik.InfinityScrollView.InfinityScrollView>("Dialog/ChatArea/Scroll View");
		ChannelView = transform.Find ("Dialog/ChatSelect/ChannelView").gameObject;
		InputField = transform.Find ("Dialog/ChatArea/TypingArea/InputField").gameObject;

		// Buttons
		transform.Find<Button>("Dialog/BtnClose").AddEvent(OnClick_BtnClose);
		transform.Find<Button>("Dialog/ChatArea/TypingArea/Send").AddEvent(OnClick_BtnOnSend);
		transform.Find<Button>("Dialog/ChatSelect/ChatSelectBg/ChatSelectGame").AddEvent(OnClick_BtnPlayAudio);

		Set();
		UpdateChatView();
	}

	/// <summary>
	/// Switches to the game-room channel, clears the unread count when a ChatManager exists, and
	/// configures the scroll view with 120-unit items, 7 generated items and a total of 120 before
	/// reloading.
	/// </summary>
	private void Set()
	{
		CurrentChannel = ChatManager.GameRoomChannel;

		if (ChatManager.instance != null)
		{
			ChatManager.instance.ClearUnreadCount();
		}

		ScrollView.itemSize = 120f;
		ScrollView.itemGenerate = 7;
		ScrollView.totalNumberItem = 120; 
		ScrollView.Setup();

		UpdateChatView();
	}

	public override void Init(params object[] args_)
	{
		base.Init(args_);

		// The first argument, if present and non-empty, names the channel to open.
		if (!args_.IsNullOrEmpty())
		{
			string reference = args_[0].ToString();

			if (!string.IsNullOrEmpty(reference))
			{
                ChangeChannel(reference);
			}
		}


		// Sizes the content to one item height per message. With more than five messages it
		// scrolls so the last five are in view: 8 messages give a height of 960 and y = 960 - 600
		// = 360.
		ScrollView.content.SetHeight( (float)(ScrollView.itemSize * ChatManager.nChattotalCount));
		if (ChatManager.nChattotalCount > 5)
		{
			Vector2 targetpos = new Vector2(0, ScrollView.content.GetHeight() -( ScrollView.itemSize*5));
			ScrollView.content.anchoredPosition = targetpos;
		}
		
		// Recording the count here stops resetScrollview from redoing this layout on the next
		// frame.
		ChatManager.nChattotalPreCount = ChatManager.nChattotalCount;
		InputField.GetComponent<InputField>().Select();
	}

	void Update()
	{
		if (!UIManager.instance.IsActivePopup<UIPopup_Chat>())
			return;
		// Runs each frame, but only while this popup is the active one.
		resetScrollview();
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnClick_BtnClose();
		}
	}

	private void OnClick_BtnClose()
	{
		Close();
	}

	private void OnClick_BtnOnSend()
	{
		Sound.Play("Meta_se_button_1");

		string input = GetInput();

        if (!input.Equals(string.Empty))
		{
			NetworkManager.Log(ActionLog.CATEGORY.CHAT, ActionLog.ACTION.CHAT_SEND_BUTTON, input);
            SendChatMessage(input);
		}
	}

	private void OnClick_BtnPlayAudio()
	{
		Sound.Play("Meta_se_button_1");
	}

    /// <summary>
    /// Repeats Init's sizing only when the total count has changed since it was last applied and is
    /// positive.
    /// </summary>
    public void resetScrollview()
    {
		if (ChatManager.nChattotalCount != ChatManager.nChattotalPreCount && ChatManager.nChattotalCount > 0)
        {
			ScrollView.content.SetHeight((float)(ScrollView.itemSize * ChatManager.nChattotalCount));
			if (ChatManager.nChattotalCount > 5)
			{
				Vector2 targetpos = new Vector2(0, ScrollView.content.GetHeight() - (ScrollView.itemSize * 5));
				ScrollView.content.anchoredPosition = targetpos;
			}
			ChatManager.nChattotalPreCount = ChatManager.nChattotalCount;
        }       
        
    }
	// 메시지 구경
	public static Message GetCurrentChannelMessage (int index)
	{
		Channel channel = ChatManager.instance.GetChannel (CurrentChannel);

		// Returns null for an unknown channel or an index outside its message list.
		if (channel == null || index < 0 || channel.Messages.Count <= index)
		{
			return null;
		}

		return channel.Messages [index];
	}

    public static void SettingChatScroll()
    {

    }

    internal void ChangeChannel (string channelName)
	{
		// Reopening the current channel skips the reload.
		if (channelName == CurrentChannel)
			return;

		CurrentChannel = channelName;

		UpdateChatView ();
	}

	public void OnClick()
	{
		Sound.Play("Meta_se_button_1");

		InputField.GetComponent<InputField>().Select();
	}

	public void OnEndEdit()
	{
		OnClick_BtnOnSend();
	}

	private void UpdateChatView()
	{
		ScrollView.InternalReload(true);        
	}

	private void UpdateChannelView()
	{
		List<Channel> list = ChatManager.instance.GetChannelList ();
		ChannelView.GetComponent<ChannelView> ().UpdateChannels (list);
	}

	/// <summary>
	/// Switches to the channel that received the message, so the view follows incoming chat.
	/// </summary>
	internal void OnNewMessage(string channelName)
	{
		Sound.Play("meta_chat");
		CurrentChannel = channelName;
		UpdateChatView ();
	}

	// ---------------------------------
	// 채팅 인풋 - 보내기 - 받아보기

	private string GetInput()
	{
		return InputField.GetComponent<InputField>().text;
	}

	private void SendChatMessage(string message)
	{
		// 문자열이 비어있을 때, 문자열이 전부 스페이스바 일 때. 
		if (string.IsNullOrEmpty(message) || 
			message.Trim(' ').Length == 0)
			return;

		ChatMessage chatMessage = new ChatMessage ();
		chatMessage.Type = 0;
        chatMessage.Picture_type = (short)UserInfoManager.Profile.Picture;
        chatMessage.nation = (short)UserInfoManager.Profile.Country;
        chatMessage.nickname = UserInfoManager.Profile.Nickname;
        chatMessage.text_message = message;

        // The Facebook id is attached only when the user has a linked Facebook profile.
        if (UserInfoManager.Facebook != null)
        {
            chatMessage.facebook_id = UserInfoManager.Facebook.Id;
        }

        ChatManager.instance.SendGameChatMessage(chatMessage);

        // Clears the field after sending; ForceLabelUpdate refreshes the displayed text right
        // away.
        InputField.GetComponent<InputField>().text = string.Empty;
        InputField.GetComponent<InputField>().ForceLabelUpdate();
	}
}
