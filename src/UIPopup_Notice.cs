/*
 * Holds the Text component that displays a notice's message.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_Notice : MonoBehaviour
{
    public Text noticeText;
}
