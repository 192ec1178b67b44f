/*
 * Loads textures for callers from bundled Resources first, then from a local file cache, then over
 * HTTP, and keeps downloaded bytes on disk up to MAXCACHESIZE bytes. GetImage and GetResources
 * only enqueue requests. A single coroutine, guarded by bRun, drains the queue one request at a
 * time and also picks up requests added while it runs. listE is the shared cache index: it is
 * loaded in Awake and saved after each addition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;

public class ImageCache : Singleton<ImageCache>
{
    public const string CACHEFILENAME = "imagecache2.dat";
    [Serializable]
    private struct CashElement
    {
        public int size;
        public string filename;

        public CashElement(string u, TextureFormat fm, int tex)
        {
            filename = u;
            size = tex;
        }
    }

    private const Int32 MAXCACHESIZE = 51200000;
    bool bRun = false;
    Queue<ReadImage> queue = new Queue<ReadImage>();
    /// <summary>
    /// Ordered by recency: index 0 is the newest added or read entry, and eviction takes from the
    /// end.
    /// </summary>
    private List<CashElement> listE = new List<CashElement>();
      
    protected override void Awake()
    {
        base.Awake();
        // Keeps the instance and its pending queue alive across scene loads.
        DontDestroyOnLoad(gameObject);

        listE = FileIO.Deserialize<List<CashElement>>(CACHEFILENAME);
        // A null result from deserializing the saved index starts an empty cache.
        if (null == listE) listE = new List<CashElement>();
    }

    public static string GetFileName(string uri)
    {
        // Example: "a/b/c.png" gives "c.png"; with no slash the index is 0 and the whole uri is
        // returned, so different URLs ending in the same name share one cache file.
        int index = uri.LastIndexOf('/')+1;
        if (index > 0)
        {
            return uri.Substring(index, uri.Length - index);
        }
        return uri;
    }

    public static void RemoveAllCache()
    {
        // Works from the index saved on disk, not from listE, so it needs no instance.
        List<CashElement> le = FileIO.Deserialize<List<CashElement>>(CACHEFILENAME);
        if( null != le )
        {
            foreach (var e in le)
                FileIO.Delete(e.filename);
        }
        FileIO.Delete(CACHEFILENAME);
    }

    public void GetResources(string uri, Action<Texture2D> act)
    {       
        // The extension is stripped because Resources.Load takes paths without one; a dot at
        // position 0 is not treated as an extension.
        int index = uri.LastIndexOf('.');
        Texture2D tx = null;
        if (index > 0)
        {
            tx = Resources.Load<Texture2D>(uri.Substring(0, index));
        }
        else
        {
            tx = Resources.Load<Texture2D>(uri);
        }

        if (null != tx)
        {
            // A bundled texture is delivered synchronously and never enters the queue or the
            // cache.
            act(tx);
            return;
        }

        uri = "https://cdn.example/" + uri;

        ReadImage item = new ReadImage
        {
            url = uri,
            action = act,
            filename = GetFileName(uri),
        };
        queue.Enqueue(item);
        if (!bRun)
            StartCoroutine(LoadimageRoutine());
    }
    
    public void GetImage(string uri, Action<Texture2D> act)
    {
        ReadImage item = new ReadImage
        {
            url = uri,
            action = act,
            filename = GetFileName(uri),
        };
        queue.Enqueue(item);
        if (!bRun)
            StartCoroutine(LoadimageRoutine());
    }

    private static Texture2D CreateTexture(byte[] raw)
    {
        // LoadImage replaces the 1x1 size with the decoded image's dimensions.
        var tex = new Texture2D(1, 1);
        tex.LoadImage(raw);
        tex.Apply();
        return tex;
    }

    #region Cache Control
    void AddImage(string filename, TextureFormat format, byte[] tex)
    {
        // The size counted is the encoded byte length, not the decoded texture's memory.
        listE.Insert(0, new CashElement(filename, format, tex.Length));
        FileIO.Save(filename, tex);
        int sum = 0;
        listE.ForEach((e) => { sum += e.size; });

        Debug.Log("Image Cache Size=" + sum);
        // Evicts least recently used entries from the end. Example: with sum 51,300,000 and a last
        // entry of 200,000 bytes, one eviction leaves 51,100,000 and the loop stops.
        while (sum > MAXCACHESIZE)
        {
            sum -= listE[listE.Count - 1].size;
            FileIO.Delete(listE[listE.Count - 1].filename);
            listE.RemoveAt(listE.Count - 1);
        }
        FileIO.Serialize(CACHEFILENAME, listE);
    }

    private void RemoveImage(string filename)
    {
        listE.Remove(listE.Find((e) => { return (e.filename == filename); }));
        // The file is deleted whether or not an index entry matched.
        FileIO.Delete(filename);
    }

    private bool Find(string filename)
    {
        // A missing entry comes back as a default struct with size 0, so size 0 means not cached;
        // a file on disk with no entry is deleted.
        bool b = listE.Find((e) => { return (e.filename == filename); }).size != 0;
        if( !b )
        {
            if( FileIO.Exist(filename))
                FileIO.Delete(filename);
        }
        return b;
    }


    private Texture2D GetImageFromCache(string filename)
    {
        var ce = listE.Find((e) => { return (e.filename == filename); });
        // Moving the hit to the front keeps it from being evicted soon.
        if( 0 != ce.size) { listE.Remove(ce); listE.Insert(0, ce); }
        return CreateTexture(FileIO.Load(ce.filename));
    }
    #endregion

    struct ReadImage
    {
        public string url;
        public Action<Texture2D> action;
        public string filename;
    }

    IEnumerator LoadimageRoutine()
    {
        bRun = true;

        while (queue.Count > 0)
        {
            ReadImage ri = queue.Dequeue();
            if (Find(ri.filename))
            {
                var tex = GetImageFromCache(ri.filename);
                // Accepted only when neither width nor height is 8; otherwise the entry and file
                // are dropped and the image is downloaded again.
                if (null != tex && tex.width != 8 && tex.height != 8)
                {
                    // Callback exceptions are swallowed so the queue keeps draining.
                    try { ri.action(tex); }
                    catch { }
                    yield return null;
                    continue;
                }
                else
                {
                    Debug.LogError("Currupt Cache Image ");
                    RemoveImage(ri.filename);
                }
            }

            NetworkManager.Log(NetworkManager.CURRENT_CATEGORY, PRIVORA.Data.ActionLog.ACTION.IMAGE_DOWNLOAD_START, ri.url);
            using (var web = UnityWebRequestTexture.GetTexture(ri.url))
            {
                web.timeout = 15;
                yield return web.SendWebRequest();
                try
                {
                    Texture2D tex = null;
                    if (!web.isHttpError && !web.isNetworkError)
                    {
                        tex = CreateTexture(web.downloadHandler.data);

                        // Checked again because an earlier request for the same file name may
                        // already have cached it.
                        if (!Find(ri.filename) && null != tex)
                        {
                            AddImage(ri.filename, tex.format, web.downloadHandler.data);
                        }
                        ri.action(tex);
                        NetworkManager.Log(NetworkManager.CURRENT_CATEGORY, PRIVORA.Data.ActionLog.ACTION.IMAGE_DOWNLOAD_END, ri.url);
                    }
                    else
                    {
                        // On failure the callback is never invoked.
                        NetworkManager.Log(NetworkManager.CURRENT_CATEGORY, PRIVORA.Data.ActionLog.ACTION.IMAGE_DOWNLOAD_FAIL, ri.url);
                        Debug.LogError(web.error);
                    }
                }
                catch( Exception e )
                {
                    NetworkManager.Log(NetworkManager.CURRENT_CATEGORY, PRIVORA.Data.ActionLog.ACTION.IMAGE_DOWNLOAD_FAIL, ri.url);
                    Debug.LogError(e);
                }
            }
        }

        // Cleared so the next enqueue starts a new coroutine.
        bRun = false;
    }
}
