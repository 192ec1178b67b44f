using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short forms the scripts use on Unity objects, collections and data.
/// </summary>
public static class Extension
{
    #region Showing and hiding
    public static void SetActive(this Component component, bool active)
    {
        component.gameObject.SetActive(active);
    }

    public static void Show(this Component component)
    {
        component.gameObject.SetActive(true);
    }

    /// <summary>
    /// A missing component is left alone: UICommon_Profile.Awake hides its friend buttons before
    /// LoadFriendBtn has made them.
    /// </summary>
    public static void Hide(this Component component)
    {
        if (component != null) component.gameObject.SetActive(false);
    }

    public static bool GetActive(this Component component)
    {
        return component.gameObject.activeSelf;
    }

    public static bool GetActive(this GameObject gameObject)
    {
        return gameObject.activeSelf;
    }
    #endregion

    #region Hierarchy and UI
    /// <summary>
    /// The component T of the child at path, or null when there is no such child.
    /// </summary>
    public static T Find<T>(this Transform transform, string path) where T : Component
    {
        Transform child = transform.Find(path);
        return child == null ? null : child.GetComponent<T>();
    }

    public static int GetChildCount(this Transform transform)
    {
        return transform.childCount;
    }

    public static void AddEvent(this Button button, Action action)
    {
        button.onClick.AddListener(() => action());
    }

    /// <summary>
    /// Adds the action to the Button on that object.
    /// </summary>
    public static void AddEvent(this Transform transform, Action action)
    {
        transform.GetComponent<Button>().AddEvent(action);
    }

    public static void SetInteractable(this Button button, bool interactable)
    {
        button.interactable = interactable;
    }

    /// <summary>
    /// Also shows the enabled or the disabled sprite on the button's image.
    /// </summary>
    public static void SetInteractable(this Button button, bool interactable, Sprite enabledSprite, Sprite disabledSprite)
    {
        button.interactable = interactable;
        button.GetComponent<Image>().sprite = interactable ? enabledSprite : disabledSprite;
    }

    public static float GetHeight(this RectTransform rectTransform)
    {
        return rectTransform.sizeDelta.y;
    }

    public static void SetHeight(this RectTransform rectTransform, float height)
    {
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
    }

    /// <summary>
    /// Runs the operation's progress (0 to 1) into progress every frame until it is done, then
    /// calls done.
    /// </summary>
    public static void AsyncOperator(this MonoBehaviour behaviour, AsyncOperation operation, Action<float> progress, Action<AsyncOperation> done)
    {
        behaviour.StartCoroutine(RunAsyncOperation(operation, progress, done));
    }

    private static IEnumerator RunAsyncOperation(AsyncOperation operation, Action<float> progress, Action<AsyncOperation> done)
    {
        while (!operation.isDone)
        {
            progress(operation.progress);
            yield return null;
        }
        progress(1f);
        done(operation);
    }
    #endregion

    #region Collections and data
    public static bool IsNullOrEmpty(this string text)
    {
        return string.IsNullOrEmpty(text);
    }

    public static bool IsNullOrEmpty<T>(this ICollection<T> collection)
    {
        return collection == null || collection.Count == 0;
    }

    /// <summary>
    /// The count, 0 for null.
    /// </summary>
    public static int GetCount<T>(this ICollection<T> collection)
    {
        return collection == null ? 0 : collection.Count;
    }

    /// <summary>
    /// The value at a row-major position, counting across each row: in a 3-wide array 4 is [1,1].
    /// </summary>
    public static int GetIndexValue(this int[,] array, int index)
    {
        int width = array.GetLength(1);
        return array[index / width, index % width];
    }

    /// <summary>
    /// Whether the JSON object has a property of that name.
    /// </summary>
    public static bool Contains(this JToken token, string key)
    {
        var json = token as JObject;
        return json != null && json.ContainsKey(key);
    }

    public static void DisposeEx(this IDisposable disposable)
    {
        if (disposable != null)
            disposable.Dispose();
    }

    public static string ToNumber(this long number)
    {
        return Util.ToNumber(number);
    }
    #endregion
}
