using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Horizontal snap carousel that wraps endlessly by rotating content children. Each swipe moves one
/// page, and CurScreen is 1-based.
/// </summary>
[System.Serializable]
public class ScrollRectSnap : ScrollRect
{
    public delegate void ON_DRAG_FUNC();
    // How many screens or pages are there within the content (steps).
    //패널 갯수 초기값 1*
    [Tooltip("how many screens or pages are there within the content (steps)")]
    public int screens = 1;
    //첫번째 스크린 인덱스*
    private const int FIRST_SCREEN_INDEX = 1;
    // How quickly the GUI snaps to each panel.
    [Tooltip("How quickly the GUI snaps to each panel")]
    //깔끔하게 자연스럽게 넘어가는 스냅 속도*
    public float snapSpeed;
    #region PRIVATE_VARIABLE
    private List<Transform> _items;
    //현재 포지션 값인지?
    private float[] points;

    private float stepSize;

    // Refernces
    //제네릭 컴포넌트(스크롤)*
    private ScrollRect scroll;

    /// <summary>
    /// Clamp margin in step units. With 5 screens the step is 0.25, so a target below -0.2475 is
    /// set to 0.
    /// </summary>
    private float stepSizeTolerance = .99f;
    //스냅 위치 값*
    private float targetH;

    //스냅 시작*
    public bool LerpH = false;

    /// <summary>
    /// 1-based page index. It wraps from screens to 1 on next and from 1 to screens on previous.
    /// </summary>
    public int CurScreen;
    #endregion
    #region Delegate
    private ON_DRAG_FUNC onDragFunc = null;

    private enum SCROLL_SNAP_SWAP { None, Left, Right };
    private float beginDragPosX = 0;
    [SerializeField] private float checkDragDistance;
    private SCROLL_SNAP_SWAP _curFirstItems = SCROLL_SNAP_SWAP.Left;
    private SCROLL_SNAP_SWAP _curSwapItems;
    #endregion


    /// <summary>
    /// Init must run before Start, because Start builds points from the screens value at that
    /// moment.
    /// </summary>
    protected override void Start()
    {
        //ScrollRect 시작*
        base.Start();
        
        // This returns this component, since the class derives from ScrollRect.
        scroll = gameObject.GetComponent<ScrollRect>();
        scroll.inertia = true;
        //스크롤 추가*
        SetScreens(screens);
        InitItems();
    }

    public void Init(int screen, ON_DRAG_FUNC func)
    {
        screens = screen;
        onDragFunc = func;
    }
    public void SetScreens(int num)
    {
        screens = num;
        // Auto compute the steps (positions) of the content.
        if (screens > 1)
        {
            //포지션 스크린 갯수만큼 생성
            points = new float[screens];
            // Evenly spaced normalized stops. For example, 5 screens give 0, 0.25, 0.5, 0.75 and
            // 1.
            stepSize = 1f / (screens - 1);
            for (int i = 0; i < screens; i++)
            {
                points[i] = (i) * stepSize;
            }
        }
        // The compute method doesn't work with 0 or 1 screen.
        else
        {
            points = new float[1];
            points[0] = 0f;
        }
        SnapToFirst();
    }


    void Update()
    {
        if (LerpH)
        {
            // The lerp eases toward the target without ever reaching it, so SwapItems ends the
            // snap within 0.01. If snapSpeed*deltaTime is 1 or more, it lands in one frame.
            scroll.horizontalNormalizedPosition = Mathf.Lerp(scroll.horizontalNormalizedPosition, targetH, snapSpeed * Time.deltaTime);
            SwapItems();
        }
    }

    //스크롤(scroll)에서 가져온 Drag이벤트 호출
    public override void OnBeginDrag(PointerEventData eventData)
    {
        // A new swipe is ignored while a snap is still running.
        if (LerpH == true) return;

        base.OnBeginDrag(eventData);
        //position은 포지션을 포함하고 있는 변수

        beginDragPosX = eventData.position.x;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        // A value of 0 marks the swipe as already used, so one swipe moves at most one page.
        // base.OnDrag is not called, so the content never follows the finger.
        if (beginDragPosX == 0) return;

        float moveValue = Mathf.Abs(beginDragPosX - eventData.position.x);
        if (moveValue < checkDragDistance) return;

        beginDragPosX = 0;
        //eventData = delta = 직전 프레임과 이번 프레임의 차이
        //delta값이 0보다 작을 때 다음 스텝으로 = x
        if (eventData.delta.x < 0)
        {
            SnapToNext();
        }
        //delta값이 1보다 크면 이전 스텝으로 =x
        else if (eventData.delta.x > 1f)
        {
            SnapToPrevious();
        }
        if (onDragFunc != null)
            onDragFunc();
    }

    /// <summary>
    /// Left empty so ScrollRect's own end-drag handling does not run.
    /// </summary>
    public override void OnEndDrag(PointerEventData eventData)
    {
    }

    private int FindNearest(float f, float[] array)
    {
        float distance = Mathf.Infinity;
        int output = 0;
        for (int index = 0; index < array.Length; index++)
        {
            // The strict comparison keeps the lower index on ties. An empty array returns 0.
            if (Mathf.Abs(array[index] - f) < distance)
            {
                distance = Mathf.Abs(array[index] - f);
                output = index;
            }
        }
        return output;
    }

    public void SnapToFirst()
    {
        targetH = 0f;
        //스냅 스크롤 시작
        LerpH = true;
        CurScreen = 1;
    }
    public void SnapToLast()
    {
        targetH = 1f;
        LerpH = true;
        CurScreen = screens;
    }
    public void SnapToPrevious()
    {
        _curSwapItems = SCROLL_SNAP_SWAP.Left;
        FirstItems();
        // not using mathf.lerp.
        targetH = scroll.horizontalNormalizedPosition - stepSize;
        //targetH의 터닝 포인트 지점을 정함
        if (targetH < 0 - stepSizeTolerance * stepSize)
        {
            // End of first screen, Clamp to first screen.
            targetH = 0;
        }
        else
        {
            //targetH값이 0보다 크면
            targetH = points[FindNearest(targetH, points)];
        }
        LerpH = true;
        CurScreen = CurScreen > 1 ? (--CurScreen) : screens;
    }

    public void SnapToNext()
    {
        _curSwapItems = SCROLL_SNAP_SWAP.Right;
        FirstItems();
        // not using mathf.lerp.
        targetH = scroll.horizontalNormalizedPosition + stepSize;
        if (targetH > 1 + stepSizeTolerance * stepSize)
        {
            // End of last screen, clamp to last screen.
            targetH = 1;
        }
        else
        {
            targetH = points[FindNearest(targetH, points)];
        }

        LerpH = true;
        CurScreen = CurScreen < screens ? (++CurScreen) : 1;
    }

    private void InitItems()
    {
        // The list holds only the direct children of the content, in sibling order.
        _items = new List<Transform>();
        foreach (Transform child in scroll.content)
            _items.Add(child);
    }

    private void FirstItems()
    {
        if (_items.IsNullOrEmpty()) return;
        // This runs only when the swipe direction equals _curFirstItems, and then flips it. It
        // moves one item across the ends and jumps to the far end, so the step has room in the
        // swipe direction.
        if (_curFirstItems != _curSwapItems) return;

        if (_curFirstItems == SCROLL_SNAP_SWAP.Right)
        {
            var item = _items[_items.Count - 1];
            item.SetAsFirstSibling();
            _items.Insert(0, item);
            _items.RemoveAt(_items.Count - 1);

            scroll.horizontalNormalizedPosition = targetH = points[0];
        }
        else if (_curFirstItems == SCROLL_SNAP_SWAP.Left)
        {
            var item = _items[0];
            item.SetAsLastSibling();
            _items.Add(item);
            _items.RemoveAt(0);

            scroll.horizontalNormalizedPosition = targetH = points[points.Length - 1];
        }

        _curFirstItems = _curFirstItems == SCROLL_SNAP_SWAP.Left ? SCROLL_SNAP_SWAP.Right : SCROLL_SNAP_SWAP.Left;
    }

    private void SwapItems()
    {
        if (_items.IsNullOrEmpty()) return;
        //스냅 스크롤
        float absByPositionValue = Mathf.Abs(scroll.horizontalNormalizedPosition - targetH);
        // On arrival, one item is rotated and the scroll jumps back to an end. This keeps the
        // carousel endless and ends the snap.
        if (absByPositionValue < 0.01f)
        {
            if (_curSwapItems == SCROLL_SNAP_SWAP.Right)
            {
                var item = _items[0];
                item.SetAsLastSibling();
                _items.Add(item);
                _items.RemoveAt(0);

                scroll.horizontalNormalizedPosition = targetH = points[0];
            }
            else if (_curSwapItems == SCROLL_SNAP_SWAP.Left)
            {
                var item = _items[_items.Count - 1];
                item.SetAsFirstSibling();
                _items.Insert(0, item);
                _items.RemoveAt(_items.Count - 1);

                scroll.horizontalNormalizedPosition = targetH = points[points.Length - 1];
            }
            _curSwapItems = SCROLL_SNAP_SWAP.None;
            LerpH = false;
        }
    }
}
