namespace META.Chat
{
    /// <summary>
    /// The chat window, the UIPopup_Chat popup.
    /// </summary>
    public static class ChatDialog
    {
        /// <summary>
        /// Closes the chat window if it is open.
        /// </summary>
        public static void Hide()
        {
            UIPopup_Chat popup = UIManager.instance.GetPopupInst<UIPopup_Chat>();
            if (popup != null)
                popup.Close();
        }
    }
}
