/*
 * Runs a profile-picture chooser. Show instantiates a cached prefab and sets the index after
 * Instantiate, so Awake still sees the UserInfoManager value. OnClick moves the selection marker
 * using 1-based paths, so index 2 maps to Image3/Sel3.
 */
using UnityEngine;

public class ProfilePicture : MonoBehaviour
{
    private static GameObject prefab;

    private int Picture = UserInfoManager.Profile.Picture;

    public static void Show(int picture)
    {
        if(prefab == null)
        {
            prefab = Resources.Load("meta/Prefab/ProfilePicture") as GameObject;
        }

        GameObject go = (GameObject)GameObject.Instantiate(prefab);
        var pp = go.GetComponent<ProfilePicture>();
        pp.Picture = picture;
    }

	private void Awake()
    {
	}
	
	private void Start ()
    {
    }

    public void OnClose()
    {
        GameObject.DestroyObject(gameObject);
    }

    public void OnClick(int index)
    {
        var key = string.Format("Dialog/Pictures/Image{0}/Sel{0}", Picture + 1);
        var skey = string.Format("Dialog/Pictures/Image{0}/Sel{0}", index + 1);

        var old = transform.Find(key).gameObject;
        var now = transform.Find(skey).gameObject;
        old.SetActive(false);
        now.SetActive(true);
        Picture = index;
    }
}
