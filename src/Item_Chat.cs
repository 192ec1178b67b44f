using RenbeVik.InfinityScrollView;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the chat window: the message of its index in the window's channel
/// (UIPopup_Chat.GetCurrentChannelMessage), who sent it and what was written. A row past the
/// channel's messages is hidden.
/// </summary>
public class Item_Chat : InfinityBaseItem
{
    [SerializeField]
    private Text _txtNickname;
    [SerializeField]
    private Text _txtMessage;

    public override void Reload(InfinityScrollView infinity, int _index)
    {
        base.Reload(infinity, _index);

        var message = UIPopup_Chat.GetCurrentChannelMessage(_index);
        gameObject.SetActive(message != null);
        if (message == null)
        {
            return;
        }

        _txtNickname.text = message.Content.nickname;
        _txtMessage.text = message.Content.text_message;
    }
}
