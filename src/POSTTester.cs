/*
 * Debug screen that POSTs the contents of an input field as a JSON body and shows the reply. The
 * last text sent is saved to PlayerPrefs under "postsendtext" and restored into the field on
 * Start. SendPOST starts a coroutine that builds the request, polls until it is done, then writes
 * the error and response body into the Text.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


public class POSTTester : MonoBehaviour
{
    public InputField ff;
    public Text text;
    void Start()
    {
        ff.text = PlayerPrefs.GetString("postsendtext");
    }

    void Update()
    {
        
    }

    public void SendPOST()
    {
        var t = "[{\"name\":\"testtest22\",\"path\":\"path\",\"version\":1,\"platform\":0,\"minAppVersion\":1,\"maxAppVersion\":1},{\"name\":\"testtest33\",\"path\":\"path\",\"version\":1,\"platform\":0,\"minAppVersion\":1,\"maxAppVersion\":1}]";
        // Saved before sending, so the text is kept even if the request fails.
        PlayerPrefs.SetString("postsendtext", ff.text);
        StartCoroutine(PostRequest("http://203.0.113.173:3000/api/bundle", ff.text));
    }

    IEnumerator PostRequest(string url, string bodyJsonString)
    {
        var request = new UnityWebRequest(url, "POST");
        // The field text is encoded as UTF-8 and posted without any JSON validation.
        byte[] bodyRaw = new System.Text.UTF8Encoding().GetBytes(bodyJsonString);
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");

        //Send the request then wait here until it returns

        var ao = request.SendWebRequest();

        // Yields once per frame until the operation finishes, then reads the result.
        while (!ao.isDone)
            yield return null;

        // On success error is null, which concatenates as empty, so the text starts with a blank
        // line followed by the body.
        text.text = request.error + "\n" + request.downloadHandler.text;
        Debug.Log(request.error);
        Debug.Log(request.downloadHandler.text);
    }
}
