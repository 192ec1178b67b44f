/*
 * Holds event scene references and a static flag for whether a game event is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class EventManager : MonoBehaviour
{
	public static EventManager instance;

	public GameObject TitlePrefab;
	public GameObject LobbyBg;
	public GameObject SpecialBonus;
	public GameObject Highlimitroom;
	public GameObject MyProfile;
	public string LobbyBGM;
    /// <summary>
    /// False while user info isn't loaded yet; otherwise any positive EventIndex counts as an
    /// event.
    /// </summary>
    public static bool IsGameEvent
    {
        get { return null == UserInfoManager.instance ? false : UserInfoManager.instance.EventIndex > 0; }
    }
    private void Awake()
    {
        instance = this;
    }
}
