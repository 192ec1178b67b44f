using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fortune Phoenix LineLock매니저 스크립트
/// </summary>
public class FortunePhoenixLockLineManager : Singleton<FortunePhoenixLockLineManager>
{
    public LineRenderer line;                           // LOCK선을 출력하는 LineRenderer 컴포넌트
    public GameObject LockPrefab;                       // 락라인이 출력됬을 때 출력될 LockPrefab GameObject
    public GameObject LockFirstPrefab;                  // 락라인이 출력됐을 때 출력됐다가 0.69초 후에 비활성화될 LockPrefab GameObject
    public float progressiveTime = 1;                   // 선 출력하는 시간

    private float width = 2.475f;                       // 슬롯 아이템 OULookStartPosition과 OULookEndPosition 간격
    private float height = 1.71f;                       // 슬롯 아이템 OULookStartPosition과 OULookEndPosition 간격

    public int[,] linkMap =                             // 라인이 연결되고 잠기야할 라인 위치값 2차원 배열
    {
        {0, 1, 1, 1, 0},
        {0, 0, 1, 0, 0},
        {0, 1, 1, 1, 0}
    };

    private List<GameObject> lineSub = new List<GameObject>();  // FortunePhoenixLockLineSub 컴포넌트 리스트

    private void Start()
    {
        line = GetComponent<LineRenderer>();            // Start 시 컴포넌트 Get
        // The map is rebuilt at Start, so a value edited in the Inspector never takes effect;
        // SetLineMap is the only way to change it.
        linkMap = new int[,]                            // linkMap 미리 셋팅
        {
            {0, 1, 1, 1, 0},
            {0, 0, 1, 0, 0},
            {0, 1, 1, 1, 0}
        };
        LockPrefab.SetActive(false);                    // LockPrefab GameObject 비활성화
        LockFirstPrefab.SetActive(false);               // LockFirstPrefab GameObject 비활성화
    }

    /// <summary>
    /// 라인 잠기는 연출 프리팹 생성
    /// </summary>
    /// <param name="map">라인정보 2차원배열</param>
    public void SetLineMap(int[,] map)
    {
        //[y, x]
        int y = map.GetLength(0);
        int x = map.GetLength(1);
        linkMap = new int[y, x];
        for (int _y = 0; _y < y; _y++)
        {
            for (int _x = 0; _x < x; _x++)
            {
                // Any positive cell counts as linked and is stored as 1; zero and negative cells
                // are stored as 0.
                linkMap[_y, _x] = (map[_y, _x] > 0) ? 1 : 0;
            }
        }
        // Once a map is set, the default spacing values are replaced by the slot machine's reel
        // intervals.
        width = BaseSlotMachine.Instance.widthInterval;         // 슬롯 출력정보 width 대입
        height = BaseSlotMachine.Instance.heightInterval;       // 슬롯 출력정보 height 대입
    }

    /// <summary>
    /// 라인 잠기는 연출 함수
    /// </summary>
    public void ShowDrawLine()
    {
        Clear();    // 라인 잠기는 연출 리스트 초기화 함수
        List<Vector2> LineDot = DrawLinkMap.GetLinkLine(linkMap);                           // 라인 잠기는 연출 리스트
        LockPrefab.transform.localPosition = DrawLinkMap.GetStatPos(linkMap);               // LockPrefab 좌조 값 셋팅
        // The y value is multiplied by -height here, while line points below use +height, so the
        // lock sits on the mirrored row. z -8 puts it in front of the line.
        LockPrefab.transform.localPosition = new Vector3(LockPrefab.transform.localPosition.x * width, LockPrefab.transform.localPosition.y * -height, -8f);     // LockPrefab 좌표 값에 width height 값 대입
        LockFirstPrefab.transform.localPosition = LockPrefab.transform.localPosition;       // LockFirstPrefab 좌표 값 대입
        LockFirstPrefab.SetActive(true);                                                    // LockFirstPrefab 활성화

        // The hole positions from the link map decide which extra branch lines are drawn next to
        // the main line.
        HashSet<Vector2> _holeList = DrawLinkMap.GetHole(linkMap);                          // 라인 잠기는 연출 중 빠지는 리스트 정보 셋팅
        SetHoleLine(_holeList, line);                                                       // 라인 잠기는 연출 중 빠지는 리스트 출력할 컴포넌트 리스트에 대입
        for (int i = 0; i < LineDot.Count; i++)                                             // 라인 잠기는 연출 리스트 만큼 반복하여 실행
        {
            LineDot[i] = new Vector2(LineDot[i].x * width, LineDot[i].y * height);          // 라인 잠기는 연출 리스트 좌표 계산
        }
        StartCoroutine(DrawLine(line, LineDot));                                            // 라인 잠기는 연출 실행 및 라인 잠기는 연출 리스트 좌표 대입
    }

    /// <summary>
    /// 라인 잠기는 연출 중 빠지는 리스트 정보 셋팅
    /// </summary>
    /// <param name="HoleList">빠지는 2차원배열 공간</param>
    /// <param name="render">매핑될 LineRenderer 컴포넌트</param>
    public void SetHoleLine(HashSet<Vector2> HoleList, LineRenderer render)
    {
        // The branch map is fixed at 3 rows by 5 columns, so holes are only looked for in row 1,
        // columns 1 to 3.
        int[,] _linkMap = new int[3, 5];
        // A map with exactly the holes (1,1) and (3,1) gets two separate branch lines, one per
        // hole, each joined through the centre column; one combined line would cross the middle.
        if (HoleList.Count == 2 && HoleList.Contains(new Vector2(1, 1)) && HoleList.Contains(new Vector2(3, 1)))     // 빠지는 2차원배열 공간이 (0=false,1=true) {0,0,1,0,0} {0.1.0.1.0} {0,0,1,0,0}인 경우 실행
        {
            GameObject line1 = new GameObject();                            // 준비됐다는 표시하는 GameObject 생성
            line1.transform.parent = this.transform;                        // 준비됐다는 표시하는 GameObject를 this.transform의 자식으로 넣기
            line1.transform.localPosition = new Vector3(0, 0, 0);           // 준비됐다는 표시하는 GameObject 좌표 셋팅
            line1.AddComponent<LineRenderer>();                             // 준비됐다는 표시하는 GameObject에 LineRenderer 컴포넌트 추가
            line1.GetComponent<LineRenderer>().startWidth = render.startWidth;  // LineRenderer 컴포넌트 시작 너비 복사
            line1.GetComponent<LineRenderer>().endWidth = render.endWidth;      // LineRenderer 컴포넌트 마지막 너비 복사
            line1.GetComponent<LineRenderer>().materials = render.materials;    // LineRenderer 컴포넌트 재질 복사
            // Sub lines use local space, so points scaled by width and height stay relative to
            // this object.
            line1.GetComponent<LineRenderer>().useWorldSpace = false;           // uselocalSpace true로 활성화
            line1.AddComponent<FortunePhoenixLockLineSub>();                // LockLineSub 컴포넌트 추가
            _linkMap[1, 1] = 1;                                             // 빠지는 2차원배열 공간의 {0,0,1,0,0} {0.1.0.1.0} {0,0,1,0,0}에서 {0,1,1,1,0} 인 경우
            List<Vector2> subline1 = DrawLinkMap.GetLinkLine(_linkMap);     // 준비됐다는 표시하는 GameObject 라인 리스트 셋팅
            for (int i = 0; i < subline1.Count; i++)                        // 준비됐다는 표시하는 GameObject 라인 리스트 만큼 반복하여 실행
            {
                subline1[i] = new Vector2(subline1[i].x * width, subline1[i].y * height); // 준비됐다는 표시하는 GameObject 라인 리스트 좌표 계산
            }
            line1.GetComponent<FortunePhoenixLockLineSub>().InitSubLine(subline1, progressiveTime); // 준비됐다는 표시하는 GameObject 라인 리스트 좌표 대입
            lineSub.Add(line1);                                             // 준비됐다는 표시하는 GameObject 복사하여 리스트에 대입

            GameObject line2 = new GameObject();                            // 표시하는 GameObject 생성
            line2.transform.parent = this.transform;                        // 표시하는 GameObject를 this.transform의 자식으로 넣기
            line2.transform.localPosition = new Vector3(0, 0, 0);           // 표시하는 GameObject 좌표 셋팅
            line2.AddComponent<LineRenderer>();                             // 표시하는 GameObject에 LineRenderer 컴포넌트 추가
            line2.GetComponent<LineRenderer>().startWidth = render.startWidth;  // LineRenderer 컴포넌트 시작 너비 복사
            line2.GetComponent<LineRenderer>().endWidth = render.endWidth;      // LineRenderer 컴포넌트 마지막 너비 복사
            line2.GetComponent<LineRenderer>().materials = render.materials;    // LineRenderer 컴포넌트 재질 복사
            line2.GetComponent<LineRenderer>().useWorldSpace = false;           // uselocalSpace true로 활성화
            line2.AddComponent<FortunePhoenixLockLineSub>();                // LockLineSub 컴포넌트 추가
            // Reusing the same array means the first hole has to be cleared before the second one
            // is marked.
            _linkMap[1, 1] = 0;                                             // 빠지는 2차원배열 공간의 {0,0,1,0,0} {0.1.0.1.0} {0,0,1,0,0}에서 {0,0,1,0,0} 인 경우
            _linkMap[1, 3] = 1;
            List<Vector2> subline2 = DrawLinkMap.GetLinkLine(_linkMap);     // 표시하는 GameObject 라인 리스트 셋팅
            for (int i = 0; i < subline2.Count; i++)                        // 표시하는 GameObject 라인 리스트 만큼 반복하여 실행
            {
                subline2[i] = new Vector2(subline2[i].x * width, subline2[i].y * height); // 표시하는 GameObject 라인 리스트 좌표 계산
            }
            line2.GetComponent<FortunePhoenixLockLineSub>().InitSubLine(subline2, progressiveTime); // 표시하는 GameObject 라인 리스트 좌표 대입
            lineSub.Add(line2);                                             // 표시하는 GameObject 복사하여 리스트에 대입
        }
        else if (HoleList.Count > 0)                                        // 빠지는 2차원배열 공간이 0보다 많은 경우
        {
            GameObject line = new GameObject();                             // 표시하는 GameObject 생성
            line.transform.parent = this.transform;                         // 표시하는 GameObject를 this.transform의 자식으로 넣기
            line.transform.localPosition = new Vector3(0, 0, 0);            // 표시하는 GameObject 좌표 셋팅
            line.AddComponent<LineRenderer>();                              // 표시하는 GameObject에 LineRenderer 컴포넌트 추가
            line.GetComponent<LineRenderer>().startWidth = render.startWidth;   // LineRenderer 컴포넌트 시작 너비 복사
            line.GetComponent<LineRenderer>().endWidth = render.endWidth;       // LineRenderer 컴포넌트 마지막 너비 복사
            line.GetComponent<LineRenderer>().materials = render.materials;     // LineRenderer 컴포넌트 재질 복사
            line.GetComponent<LineRenderer>().useWorldSpace = false;            // uselocalSpace true로 활성화
            line.AddComponent<FortunePhoenixLockLineSub>();                 // LockLineSub 컴포넌트 추가
            // Only columns 1 to 3 of row 1 are checked, so holes anywhere else are ignored.
            for (int i = 1; i < 4; i++)                                     // 1~3라인까지 반복해서 실행
            {
                if (HoleList.Contains(new Vector2(i, 1)))                   // 빠지는 2차원배열 리스트에 들어있는 경우
                    _linkMap[1, i] = 1;                                     // 빠지는 2차원배열 공간에 해당 위치 표시
            }
            List<Vector2> sub = DrawLinkMap.GetLinkLine(_linkMap);          // 표시하는 GameObject 라인 리스트 셋팅
            for (int i = 0; i < sub.Count; i++)                             // 표시하는 GameObject 라인 리스트 만큼 반복하여 실행
            {
                sub[i] = new Vector2(sub[i].x * width, sub[i].y * height);  // 표시하는 GameObject 라인 리스트 좌표 계산
            }
            line.GetComponent<FortunePhoenixLockLineSub>().InitSubLine(sub, progressiveTime); // 표시하는 GameObject 라인 리스트 좌표 대입
            lineSub.Add(line);                                              // 표시하는 GameObject 복사하여 리스트에 대입
        }
    }

    /// <summary>
    /// The line is revealed point by point over progressiveTime seconds. When it finishes, the lock
    /// shows, the sound plays and LockOver is set.
    /// </summary>
    IEnumerator DrawLine(LineRenderer render, List<Vector2> dots)            // 라인 잠기는 연출 실행 코루틴 함수
    {
        float currentTime = 0f;                                              // 실행시간 체크 변수
        while (progressiveTime > currentTime)                                // case : 실행시간 체크 변수 0부터 시작해서 progressiveTime 됬을때 까지 한 프레임씩 실행
        {
            currentTime += Time.deltaTime;                                       // 실행시간 체크 변수에 프레임시간 더하기
            float progressive = currentTime / progressiveTime;                   // 진행 변수 값에 실행시간 변수 값을 실행시간까지 값을 나누어 대입
            // Progress is scaled to point positions; with 5 dots at 0.6 this gives 2.4, between
            // point 2 and point 3.
            progressive = progressive > 1 ? dots.Count - 1 : progressive * (dots.Count - 1);  // 진행 변수 값이 1보다 크면 라인 리스트 -1의 값을 대입하고 1보다 작을시에 진행 변수 값에 라인 잠기는 연출 리스트 만큼의 진행 변수 값 계산하여 대입
            int index = (int)progressive;                                        // 라인 인덱스 진행 변수 값을 정수형 값으로 바꿔 라인 인덱스에 대입
            float currnetProgress = progressive - index;                         // 실수 값 진행 변수 값에서 라인 인덱스를 빼서 값 대입 (2.189 - 2 = 0.189)
            // lastIndex is the point being drawn toward; positionCount is one more than it so that
            // point has a slot.
            int lastIndex = Mathf.CeilToInt(progressive);                        // 라인 인덱스는 진행 변수 값을 정수형 값으로 올림하여 값 대입
            render.positionCount = lastIndex + 1;                                // LineRenderer 컴포넌트의 Position Count 값에 라인인덱스 1 증가
            for (int i = 0; i < lastIndex; i++)                                  // 시간에 따르는 라인 리스트 연출
            {
                render.SetPosition(i, new Vector2(dots[i].x, dots[i].y));        // 라인 리스트x,y좌표 순차적으로 LineRenderer 컴포넌트에 대입
            }
            // A fractional progress draws a partial segment to an interpolated point; an exact
            // value just places that point.
            if (currnetProgress != 0)                                            // 실수 값이 있을 때 실행
            {
                Vector2 next = GetNext(dots, index, currnetProgress);            // 라인 리스트에 대입하고 들어오는 라인 인덱스는 라인 인덱스 리스트 값으로 (dots[index] + (dots[index + 1] - dots[index]) * progressive) 계산
                render.SetPosition(lastIndex, next);                             // 계산된 좌료 값을 라인 인덱스에 LineRenderer 컴포넌트에 대입
            }
            else
            {
                render.SetPosition(index, dots[index]);                          // 라인 인덱스 리스트 좌표 값 LineRenderer 컴포넌트에 대입
            }

            yield return null;                                                   // 한 프레임 대기
        }
        LockPrefab.SetActive(true);                                              // 라인 잠기는 연출이 완료됐을 경우 LockPrefab 활성화
        // LockFirstPrefab is shown at the start of the draw and hidden 0.69 seconds after the lock
        // appears.
        StartCoroutine(invokeLockFirstDisable());                                // 0.69초 뒤 LockFirstPrefab 비활성화
        GameManager.SoundPlay(((FortunePhoenixSlotManager)BaseSlotManager.Instance).SOUND_LINELOCK, false);     // Lock 사운드 재생
        ((FortunePhoenixSlotManager)BaseSlotManager.Instance).LockOver = true;   // 라인 잠김 체크 변수 true로 셋팅
    }

    IEnumerator invokeLockFirstDisable()            // 0.69초 뒤 LockFirstPrefab 비활성화하는 코루틴 함수
    {
        yield return new WaitForSeconds(0.69f);     // 0.69초 대기
        LockFirstPrefab.SetActive(false);           // LockFirstPrefab 비활성화
    }

    /// <summary>
    /// 라인 잠기는 연출중에 들어오는 라인 인덱스 리스트 값
    /// </summary>
    /// <param name="list">라인 인덱스 리스트</param>
    /// <param name="index">라인 인덱스</param>
    /// <param name="progressive">진행 변수 값</param>
    /// <returns></returns>
    private Vector3 GetNext(List<Vector2> list, int index, float progressive)
    {
        // Linear interpolation between two neighbouring points; index + 1 must be within the list.
        return list[index] + (list[index + 1] - list[index]) * progressive;
    }

    /// <summary>
    /// 라인 잠기는 연출 리스트 초기화 함수
    /// </summary>
    public void Clear()
    {
        LockPrefab.SetActive(false);                    // LockPrefab 비활성화
        LockFirstPrefab.SetActive(false);               // LockFirstPrefab 비활성화
        // Resetting positionCount hides the main line right away, before a new draw starts.
        line.positionCount = 0;                         // LineRenderer 컴포넌트의 Position Count 값 초기화
        for (int i = 0; i < lineSub.Count; i++)         // 라인 잠기는 연출 리스트 만큼 반복하여 실행
        {
            // Branch line objects are created per draw and destroyed here, so calling ShowDrawLine
            // again does not stack old lines.
            Destroy(lineSub[i].gameObject);             // FortunePhoenixLockLineSub GameObject 삭제
        }
        lineSub.Clear();                                // FortunePhoenixLockLineSub 컴포넌트 리스트 초기화
    }
}
