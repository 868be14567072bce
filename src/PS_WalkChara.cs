/*
 * Room character that wanders left and right and cycles through a shuffled playlist of motions.
 * The end-of-animation events from PS_CharaAnim drive the cycle. Three WALK loops switch to IDLE_3
 * and stop movement; a JOY ending is ignored; any other ending advances to the next playlist
 * entry. update moves the character only in WALK state and turns it around at the edges.
 * Scene-change methods stop movement and fire one trigger each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static PS_CharaAnim;

public class PS_WalkChara : PS_Chara
{
    public enum E_UPDATE_STATE
    {
        STOP,       // 걷기 X
        WALK,       // 걷기
    }

    // 재생리스트
    private List<E_CHARA_ANIM> playTable;

    // 현재 상태
    private E_UPDATE_STATE state = E_UPDATE_STATE.STOP;

    // 초기위치
    private Vector3 initPos;

    // 움직이는 범위
    private float moveWidth;

    // 걷기 루프 체크
    private int walkLoopCount = 0;
    /// <summary>
    /// Number of WALK end events before the character stops and plays IDLE_3.
    /// </summary>
    private const int WALK_ANIM_LOOP = 3;

    // 걷기 속도
    private float speed;

    // 왼쪽으로 이동 중인지
    private bool isMoveLeft;

    // 현재 재생 리스트 index
    int currentTableIdx = 0;

    // 재생리스트 세팅
    private void _generateAnimTable()
    {
        // The table is filled only on its first call, with six entries; IDLE_1 and WALK appear
        // twice, so they come up more often. Later calls only reshuffle it by ordering on random
        // GUIDs.
        if (playTable.Count == 0)
        {
            // 초기준비 리스트 (IDLE 3은 제외)
            playTable.Add(E_CHARA_ANIM.WALK);
            playTable.Add(E_CHARA_ANIM.IDLE_1);
            playTable.Add(E_CHARA_ANIM.IDLE_2);
            playTable.Add(E_CHARA_ANIM.JUMP);

            // 특정 조건 (방 진입이나 중복 방지용)
            playTable.Add(E_CHARA_ANIM.IDLE_1);
            playTable.Add(E_CHARA_ANIM.WALK);
        }

        // 리스트 섞기
        playTable = playTable.OrderBy(x => Guid.NewGuid()).ToList();
    }

    private void onEndAnimEvent(E_CHARA_ANIM animType)
    {
        switch (animType)
        {
            // JOY ends without advancing the playlist, so the character keeps its current state
            // until another trigger arrives.
            case E_CHARA_ANIM.JOY: // 패스
                break;
            case E_CHARA_ANIM.WALK:
                // Each WALK end event counts one loop. Fewer than three leave the walk running,
                // and nothing else changes.
                walkLoopCount++;

                // 걷기 루프 횟수에 도달했다면 
                if (walkLoopCount == WALK_ANIM_LOOP)
                {
                    walkLoopCount = 0;
                    // IDLE_3 is not in the playlist. If its end event arrives, the default branch
                    // advances the playlist again.
                    anim.changeAnim(E_CHARA_ANIM.IDLE_3); // 비복 루프
                    state = E_UPDATE_STATE.STOP;          // 정지
                }
                break;
            default:
                changeNextAnim();
                break;
        }
    }

    private void changeNextAnim()
    {
        // 현재 인덱스의 애니메이션을 구한다 
        var prevAnim = playTable[currentTableIdx];

        // 인덱스를 증가 후, 리스트 길이에 도달했다면 리스트를 섞고 인덱스를 초기화 합니다 
        currentTableIdx++;
        // On wrapping, the table is reshuffled, which can put the last motion of the old order
        // first.
        if (currentTableIdx == playTable.Count)
        {
            currentTableIdx = 0;
            _generateAnimTable();
        }

        // 변경해야할 애니메이션 타입
        var nextAnim = playTable[currentTableIdx];

        // 이전 애니메이션과 동일한지 체크 (정지 모션 중복 방지)
        if (prevAnim == nextAnim)
        {
            // Moves the repeated entry to the end and takes the one after it. For example,
            // [IDLE_1, IDLE_1, WALK] at index 1 becomes [IDLE_1, WALK, IDLE_1], and WALK plays.
            playTable.Add(nextAnim);
            playTable.RemoveAt(currentTableIdx);
            nextAnim = playTable[currentTableIdx];
        }

        // Only WALK sets the state that lets update move the character; the facing is refreshed so
        // sprites match the direction of travel.
        if (nextAnim == E_CHARA_ANIM.WALK)
        {
            state = E_UPDATE_STATE.WALK;
            changeDir(isMoveLeft);
        }
        else state = E_UPDATE_STATE.STOP;

        // 애니메이션 변경
        anim.changeAnim(nextAnim);
    }

    private void _updateWalk()
    {
        // 이동방향
        Vector3 moveDir = isMoveLeft ? Vector3.left : Vector3.right;

        // 걷기
        transform.localPosition += moveDir * speed * Time.deltaTime;

        // 방향전환 
        if (Vector3.Distance(transform.localPosition, initPos) >= moveWidth)
        {
            // Snaps to the edge before turning. Since distance is measured from initPos on both
            // sides, with moveWidth 3 the character roams from 3 units left to 3 units right of
            // its start.
            transform.localPosition = initPos + (moveDir * moveWidth);
            isMoveLeft = !isMoveLeft;
            changeDir(isMoveLeft);
        }
    }

    public void init(GameDef.E_CHARA charaType, bool isStartLeft, float moveWidth, float speed)
    {
        this.isMoveLeft = isStartLeft;
        this.moveWidth = moveWidth;

        // 캐릭터 외형 초기화
        base.init(charaType);

        // 시작 위치 저장
        this.initPos = transform.localPosition;

        // 리셋
        playTable = new List<E_CHARA_ANIM>();
        // Resets the playlist position and the walk loop count so a re-init starts fresh.
        currentTableIdx = 0;
        walkLoopCount = 0;

        this.moveWidth = moveWidth;
        this.speed = speed;
        state = E_UPDATE_STATE.STOP;

        var resourceKey = "Animator_RoomChara";
        // Loading releases any controller already held, and that clears onEndAnim. This keeps a
        // re-init from subscribing twice.
        anim.loadAnimatorController(resourceKey);

        // Must follow loadAnimatorController, or the release inside it would remove this handler.
        anim.onEndAnim += onEndAnimEvent;

        // Builds the first playlist. No trigger is fired here, so the state stays STOP until an
        // animation ends.
        _generateAnimTable();
        changeDir(isMoveLeft);
    }

    public override void update() // 외부에서 호출
    {
        // In STOP nothing moves; the animator alone plays the idle motions.
        switch (state)
        {
            case E_UPDATE_STATE.WALK: _updateWalk(); break;
            default: break;
        }
    }

    public void playSceneStartAnim(bool isMainMenu, bool isSelectedChara)
    {
        if(isMainMenu)
        {
            anim.changeAnim(E_CHARA_ANIM.PAGE);
            return;
        }

        // 다른 씬에서 돌아왔다면
        if(isSelectedChara)
        {
            anim.changeAnim(E_CHARA_ANIM.SHAKE_HAND);
            return;
        }

        anim.changeAnim(E_CHARA_ANIM.IDLE_3);
        // Seeks whatever state is current on layer 0 to a random point in its first half.
        anim.setPlayTime(UnityEngine.Random.Range(0f, 0.5f));
    }
    // startType: 選択中のキャラか (メインメニュー以外からの開始).
    public void playSceneStartAnim(bool startType) => playSceneStartAnim(false, startType);

    public void playChangeSceneAnim(Conf_Game.E_SCENE nextScene)
    {
        // Stops movement first, so update no longer walks during the exit motion.
        state = E_UPDATE_STATE.STOP;

        if(nextScene == Conf_Game.E_SCENE.MAIN_MENU)
        {
            anim.changeAnim(E_CHARA_ANIM.LETS_GO);
            return;
        }

        anim.changeAnim(E_CHARA_ANIM.JOY);
    }

    public void playChangeCharaAnim()
    {
        state = E_UPDATE_STATE.STOP;
        // Stops walking and plays the completion motion when the character changes.
        anim.changeAnim(E_CHARA_ANIM.COMP);
    }

    public void pauseAnim() => anim.pauseAnim();
    public void restartAnim() => anim.unpauseAnim();
}
