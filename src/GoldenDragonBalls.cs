/*
 * Shows a row of balls that fill up to a level. RaiseBallCount animates each ball from NowLevel up
 * to the requested level, and each ball switches from its animated object to its held object after
 * 1.42 seconds. ClearAll resets every ball to idle and sets the cleared flag, so any pending
 * switch to the held state does nothing.
 */
using System.Collections;
using UnityEngine;

public class GoldenDragonBalls : Singleton<GoldenDragonBalls> {

    [System.Serializable]
    public struct BallInfo {
        public GameObject IdleBall;
        public GameObject AniBall;
        public GameObject HoldBall;
    }
    public BallInfo[] MyBalls;

    public int NowLevel;

    bool cleared = true;

    public void ClearAll() {
        cleared = true;
        NowLevel = 0;
        for (int i = 0; i < MyBalls.Length; i++) {
            MyBalls[i].IdleBall.SetActive(true);
            MyBalls[i].AniBall.SetActive(false);
            MyBalls[i].HoldBall.SetActive(false);
        }
    }

    public void PlayAni(BallInfo current) {
        current.IdleBall.SetActive(false);
        current.AniBall.SetActive(true);
        current.HoldBall.SetActive(false);
        StartCoroutine(AniToHold(current));
    }

    IEnumerator AniToHold(BallInfo current) {
        yield return new WaitForSeconds(1.42f);

        if (cleared) {
            yield break;
        }

        current.IdleBall.SetActive(false);
        current.AniBall.SetActive(false);
        current.HoldBall.SetActive(true);
    }

    public void RaiseBallCount(int level) {
        cleared = false;
        // For example, NowLevel 1 and level 3 animate balls 1 and 2 and leave NowLevel at 3. A
        // level at or below NowLevel changes nothing.
        for (int i = NowLevel; i < level; i++) {
            PlayAni(MyBalls[i]);
            NowLevel++;
        }
    }
}
