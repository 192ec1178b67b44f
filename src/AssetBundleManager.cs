/*
 * Downloads asset bundles by name and version over UnityWebRequest, keeps each loaded AssetBundle
 * in a dictionary, and serves assets from those bundles either synchronously or asynchronously. It
 * also loads and clones prefabs from Resources. LoadAssetBundle starts AssetBundleRoutine, which
 * stores the bundle under its name when the download succeeds. The GetAsset and GetAssetAsync
 * methods read that same dictionary, so they return null or throw until a load has finished, and
 * the overloads that take only an asset key also need bundleDic to map that key to a bundle name.
 * Slot downloads go through a queue that one coroutine drains, waiting for each bundle's result
 * callback before it starts the next.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using PRIVORA;


/// <summary>
/// AssetBundle을 불러와 Loaded Cache를 관리해주는 싱글톤 클래스.
/// </summary>
public class AssetBundleManager : Singleton<AssetBundleManager> {
    
    public AssetBundleManager() : base()
    {
    }

    /// <summary>
    /// Seconds handed to UnityWebRequest.timeout, so Unity abandons a request after ten minutes
    /// whatever the stall check in AssetBundleRoutine decides.
    /// </summary>
    const int TIMEOUT = 600;

    const string bundleExtension = "";
    public const string bundleDataBase = "bundlesdata";
    public const string BundlePath = "Assets/AssetBundles/";


    /// <summary>
    /// Maps a bundle name to its loaded bundle. A null value marks a bundle whose download has
    /// started or has failed, and AssetBundleRoutine downloads again whenever it finds null.
    /// </summary>
    private Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Maps a lookup key to a bundle name; it is read by GetAssetBundleName and by the GetAsset and
    /// GetAssetAsync overloads that take only an asset key.
    /// </summary>
    private Dictionary<string, string> bundleDic = new Dictionary<string, string>();

    public int BundleCount = 0;    
    public string BaseBundleURL;

    protected override void Awake()
    {
        base.Awake();
        // Keeps the manager, and with it every loaded bundle, alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    public void ErrorHandler(string str)
    {
    }

    /// <summary>
    /// URL
    /// </summary>
    string BundleURL
    {
        get
        {
            return BaseBundleURL + "/Android";
        }
    }

    /// <summary>
    /// AssetBundle를 불러옵니다.
    /// </summary>
    /// <param name="name">AssetBundle 이름</param>
    /// <param name="version">AssetBundle 버전</param>
    /// <param name="progress">동작 상황 리턱</param>
    /// <param name="result">동작 결과 리턴(Succeed, Failed)</param>
    /// <returns></returns>
    public void LoadAssetBundle(string name, int version, Action<float> progress, Action<bool> result)
    {
        // Returns before anything is loaded. Progress and result are invoked from the coroutine on
        // later frames, or result(true) runs at once, inside StartCoroutine, when the bundle is
        // already in the dictionary.
        StartCoroutine(AssetBundleRoutine(name, version, progress, result));
    }

    public bool IsCachedAsset(string name, int version)
    {
        // Uses the same makeURI URL and version as the download, so this lookup matches the cache
        // entry that UnityWebRequest.GetAssetBundle creates.
        return Caching.IsVersionCached(makeURI(name, version), version );
    }

    /// <summary>
    /// 전체 경로 Asset Load 구버전 지양
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject LoadPrefabs(string name)
    {
        return Instantiate(Resources.Load(name)) as GameObject;
    }

    public GameObject LoadPrefabs(string name, Transform parent, bool instantiateInWorldSpace = false)
    {
        GameObject o = Instantiate(Resources.Load(name), parent, instantiateInWorldSpace) as GameObject;
        if (o == null) {
            Debug.LogError("Can't load Prefab = " + name);
            return null;
        }
        // Renaming to the resource path removes the "(Clone)" suffix that Unity adds to
        // instantiated objects.
        o.name = name;
        return o;
    }

    public GameObject CopyPrefabs(GameObject go, Transform parent = null) {

        GameObject copy = GameObject.Instantiate<GameObject>(go);

        if (parent != null) {
            // SetParent keeps the world transform by default, so local scale and position are
            // reset afterwards to put the copy at the parent's origin at unit scale; rotation is
            // left as SetParent computed it.
            copy.transform.SetParent(parent);
            copy.transform.localScale = Vector3.one;
            copy.transform.localPosition = Vector3.zero;
        }

        return copy;
    }

    //Bundle 매핑 테이블.
    private string GetAssetBundleName(string str)
    {
        // The lookup key is BundlePath plus the given string, and a missing key throws
        // MissingMemberException instead of returning null.
        string ret = BundlePath + str;
        if (bundleDic.ContainsKey(ret))
        {
            return bundleDic[ret];
        }
        else
        {
            throw new MissingMemberException();
        }
    }

    

    /// <summary>
    /// asset bundle 에 text asset 가능. load 시에.... TextAsset 으로 쓰지를 말아라.    
    /// </summary>
    public T GetAsset<T>(string str) where T : UnityEngine.Object
    {
        // Lookup uses the lowercased key, so a bundleDic entry containing uppercase letters never
        // matches here.
        str = str.ToLower();

            if(bundleDic.ContainsKey(str) == true)
            {
                // Indexing bundles throws KeyNotFoundException when the mapped bundle was never
                // requested; a bundle that is still downloading or has failed is present as null
                // and falls through to return null.
                var assetBundle = bundles[bundleDic[str]];
                //2017-05-09 bundle이름 뒤에 고정적으로 있던 .unityasset 문자열 처리.
                string name = string.Format("{0}{1}/{2}", BundlePath, bundleDic[str].Replace(".unityasset", string.Empty), str).ToLower();

                if (assetBundle != null)
                {
                    return assetBundle.LoadAsset<T>(name);
                }
            }

        return null;
    }

    public T GetAsset<T>(string bundleName, string str) where T : UnityEngine.Object
    {
        // bundleName serves both as the dictionary key, compared case-sensitively, and as the path
        // folder, where no ".unityasset" stripping happens; an unknown name throws
        // KeyNotFoundException.
        var assetBundle = bundles[bundleName];
        //2017-05-09 string.Format으로 최적화.        
        string name = string.Format("{0}{1}/{2}", BundlePath, bundleName, str).ToLower();
     

        if (assetBundle != null) {
            return assetBundle.LoadAsset<T>(name);
        }
        return null;
    }

    public AssetBundleRequest GetAssetAsync<T>(string str) where T : UnityEngine.Object
    {
        str = str.ToLower();

        if (bundleDic.ContainsKey(str) == true)
        {
            var assetBundle = bundles[bundleDic[str]];
            //2017-05-09 bundle이름 뒤에 고정적으로 있던 .unityasset 문자열 처리.
            string name = string.Format("{0}{1}/{2}", BundlePath, bundleDic[str].Replace(".unityasset", string.Empty), str).ToLower();

            if (assetBundle != null)
            {
                // The caller must yield on or poll the returned request before reading its asset;
                // null means the key is unmapped or the bundle is not loaded yet.
                return assetBundle.LoadAssetAsync<T>(name);
            }
        }

        return null;
    }

    public AssetBundleRequest GetAssetAsync<T>(string assetName,string str) where T : UnityEngine.Object
    {
        str = str.ToLower();
        
            var assetBundle = bundles[assetName];
            string name = string.Format("{0}{1}/{2}", BundlePath, assetName, str).ToLower();

            if (assetBundle != null)
            {
                return assetBundle.LoadAssetAsync<T>(name);
            }
        
        return null;
    }

    private IEnumerator AssetBundleRoutine(string name, int version, Action<float> progress, Action<bool> result)
    {
        //bundle 캐쉬에 내가 추가 하는 방식 
        if (!bundles.ContainsKey(name))        
            bundles.Add(name, null);
        //bundle 캐쉬가 널 이라면 다운로드 시작        
        if (bundles[name] == null)
        {
            string url = makeURI(name, version);
            NetworkManager.Log(NetworkManager.CURRENT_CATEGORY, PRIVORA.Data.ActionLog.ACTION.ASSET_DOWNLOAD_START, url);

            // Passing the version makes Unity cache the bundle per URL and version, and a CRC of 0
            // skips the CRC check.
            using (var www = UnityWebRequest.GetAssetBundle(makeURI(name, version),(uint)version,0)) 
            {                
                www.timeout = TIMEOUT;
                Debug.Log("Start Download == name:" + name);
                var ao = www.Send();
                int holdCounter = 0;
                float preProgress = 0;

                // Polls every quarter second. The loop also ends on a network error, so the error
                // check below reports it.
                while (!ao.isDone && !www.isNetworkError)
                {
                    Debug.Log("Progress = " + ao.progress);
                    progress(ao.progress);

                    // if progress holds for 60 checks, timeout
                    if (preProgress == ao.progress) {
                        holdCounter++;
                        if (holdCounter > 60) {

                            NetworkManager.Log(NetworkManager.CURRENT_CATEGORY, PRIVORA.Data.ActionLog.ACTION.ASSET_DOWNLOAD_FAIL, url + " ,error=" + www.error);
                            result(false);
                            // yield break leaves the using block, so the request is disposed; the
                            // entry in bundles stays null and the next call downloads again.
                            yield break;
                        }
                    }
                    else {
                        holdCounter = 0;
                        preProgress = ao.progress;
                    }
                    yield return new WaitForSeconds(0.25f);
                }

                
                if(www.isNetworkError || www.isHttpError)
                {
                    NetworkManager.Log(NetworkManager.CURRENT_CATEGORY, PRIVORA.Data.ActionLog.ACTION.ASSET_DOWNLOAD_FAIL, url + " ,error=" + www.error);
                    result(false);
                    yield break;
                }
                NetworkManager.Log(NetworkManager.CURRENT_CATEGORY, PRIVORA.Data.ActionLog.ACTION.ASSET_DOWNLOAD_END, url);

                // The bundle is stored only on success. Each path of this coroutine calls result
                // exactly once, which SlotDownloadRoutine relies on to move to the next slot.
                bundles[name] =((DownloadHandlerAssetBundle)www.downloadHandler).assetBundle;
                result(true);
            }  
        }
        else
        {
            result(true);
        }
    }

    //URI 포맷 맞추기.
    private string makeURI(string bundleName, int version)
    {
        //2017-07-07 string.Format으로 변경
        string ret = string.Format("{0}/{1}/{1}_{3}{2}", BundleURL, bundleName, "", version);
        
        // With BaseBundleURL "B", name "slot003" and version 7, the string starts
        // "B/Android/slot003/slot003_7" and is followed by the third format argument; the bundle
        // name appears twice, as folder and as file prefix.
        return ret;
    }

    //# SlotDownload Start 2017-03-13
    Queue<int> downloadQ = new Queue<int>();
    /// <summary>
    /// Returns true only when the slot's bundle is already cached at its current version. It
    /// returns false both when the id was already queued and when it has just been queued, so false
    /// does not say which.
    /// </summary>
    public bool SlotAssetDownload(int index) {
        if (downloadQ.Contains(index)) {
            return false;
        }

        // The "slot000" format zero-pads the id, so 3 becomes "slot003", the same name
        // SlotDownloadRoutine downloads under.
        if (IsCachedAsset(index.ToString("slot000"), SlotInfoData.a.Get(index).BundleVersion)) {
            return true;
        }

        // 다운로드 시작.
        LobbyLogic.instance.Thumbnails[SlotInfoData.a.GetPositionByID(index)].SetDownloadProgress(0.0f);

        downloadQ.Enqueue(index);
        // The flag stops a second draining coroutine from starting; the running one picks up ids
        // that are enqueued while it works.
        if (!bDownloadRoutine) {
            StartCoroutine("SlotDownloadRoutine");
        }

        return false;
    }

    public bool IsInDownloadQueue(int index)
    {
        // An id leaves the queue when its download starts, so a slot that is downloading right now
        // reports false.
        return downloadQ.Contains(index);
    }

    bool bDownloadRoutine = false;
    IEnumerator SlotDownloadRoutine() {
        bDownloadRoutine = true;
        //2017-07-05 done 추가
        bool bDownload = false;


        
        
        while (downloadQ.Count > 0) {
            // Set before LoadAssetBundle because an already-loaded bundle invokes the result
            // callback synchronously, which clears the flag before the wait loop, so that loop is
            // skipped.
            bDownload = true;

            int id = downloadQ.Dequeue();
            // The thumbnail position is looked up once, before the download, and both callbacks
            // capture it.
            int index = SlotInfoData.a.GetPositionByID(id);
            int version = SlotInfoData.a.Get(id).BundleVersion;                  

            LoadAssetBundle(id.ToString("slot000"), version, (progress) => {
                // Thumbnails are updated only while the game is in the lobby state; progress and
                // completion that arrive in any other state are dropped.
                if (GameManager.instance.CurrentState == GameManager.GameState.LOBBY)
                    LobbyLogic.instance.Thumbnails[index].SetDownloadProgress(progress);
            }, (success) => {
                //2017-07-05 다운 콜백 바로나감 방지. 
                bDownload = false;

                if(GameManager.instance.CurrentState == GameManager.GameState.LOBBY)
                    LobbyLogic.instance.Thumbnails[index].DownloadDone(success);
                
            });
            
            // Waits one frame at a time, so only one slot bundle downloads at once.
            while (bDownload) {
                yield return null;
            }
        }

        // Cleared only after the queue is empty, so a later SlotAssetDownload starts a new
        // routine.
        bDownloadRoutine = false;
    }
}
