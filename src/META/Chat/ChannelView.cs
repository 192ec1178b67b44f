using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace META.Chat
{
    /// <summary>
    /// The list of open channels in the chat window: one child row per channel, showing its name
    /// and how many messages are unread; rows beyond the channels are hidden.
    /// </summary>
    public class ChannelView : MonoBehaviour
    {
        internal void UpdateChannels(List<Channel> channels)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform row = transform.GetChild(i);
                row.gameObject.SetActive(i < channels.Count);
                if (i >= channels.Count)
                    continue;

                Text label = row.GetComponentInChildren<Text>();
                if (label != null)
                {
                    Channel channel = channels[i];
                    string name = string.IsNullOrEmpty(channel.NickName) ? channel.ChannelName : channel.NickName;
                    label.text = channel.UnreadCount > 0 ? string.Format("{0} ({1})", name, channel.UnreadCount) : name;
                }
            }
        }
    }
}
