/*
 * Pairs the sender and receiver user ids of one like; both are set once in the constructor and are
 * read-only afterwards.
 */
namespace PRIVORA.Data
{
    public class LikeMessage
    {
        public LikeMessage(int likeSenderId, int likeReceiverId)
        {
            LikeSenderUserId = likeSenderId;
            LikeReceiverUserId = likeReceiverId;
        }

        public int LikeSenderUserId { get; private set; }

        public int LikeReceiverUserId { get; private set; }
    }
}
