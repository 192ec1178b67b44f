// Stand-in for the unity-webview plugin's WebViewObject: no page is shown; it records its visibility.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public bool Visible { get; private set; }
    public void SetVisibility(bool visibility) { Visible = visibility; }
}
