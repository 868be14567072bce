/*
 * Turns a character left or right by showing the matching renderer of each right/left pair and
 * mirroring the first child's x scale. It can also apply a hidden-part pattern, which shows some
 * renderers and hides others.
 */
using System;
using UnityEngine;

public class PS_PartsController : MonoBehaviour
{
    [Serializable]
    public class InversionParts
    {
        [SerializeField]
        private SpriteRenderer partsR = null;

        [SerializeField]
        private SpriteRenderer partsL = null;

        public void changeDir(bool isLeft)
        {
            bool isSingle1 = partsR == null;
            bool isSingle2 = partsL == null;
            // When both renderers exist and both are disabled, the pair is left untouched rather
            // than having one side switched on.
            if (!isSingle1 && !isSingle2 && !partsR.enabled && !partsL.enabled)
            {
                return; // 디버깅시 예외 처리
            }

            // A pair with only one renderer still toggles that one: the right renderer shows when
            // facing right, the left one when facing left.
            if (!isSingle1) { partsR.enabled = !isLeft; }
            if (!isSingle2) { partsL.enabled = isLeft; }
        }
    }

    [Serializable]
    public class HiddenPattern
    {
        [SerializeField]
        private HiddenParts[] pattern = null;

        public void changePattern()
        {
            for(int i = 0; i < pattern.Length; i++)
            {
                pattern[i].changeParts();
            }
        }
    }

    [Serializable]
    public class HiddenParts
    {
        [SerializeField]
        private SpriteRenderer srShow = null;

        [SerializeField]
        private SpriteRenderer srHidden = null;

        /// <summary>
        /// Only shows srShow and hides srHidden; nothing here reverses the change.
        /// </summary>
        public void changeParts()
        {
            if(srShow != null)
            {
                srShow.enabled = true;
            }
            if(srHidden != null)
            {
                srHidden.enabled = false;
            }
        }
    }

    [SerializeField]
    private InversionParts[] inversionParts = null;

    [SerializeField]
    private HiddenPattern[] pattern;

    /// <summary>
    /// 좌우 변경
    /// </summary>
    /// <param name="isLeft"></param>
    public void changeDir(bool isLeft)
    {
        for (int i = 0; i < inversionParts.Length; i++)
        {
            inversionParts[i].changeDir(isLeft);
        }

        // Facing left gives a positive x scale. Because of Mathf.Abs, repeated calls do not flip
        // back and forth; a scale.x of -2 with isLeft true becomes 2.
        float dir = isLeft ? 1f : -1f;
        // Assumes the character's visual root is child 0 of this transform.
        var chara = transform.GetChild(0); // 캐릭터
        chara.localScale = new Vector3(Mathf.Abs(chara.localScale.x) * dir, chara.localScale.y, chara.localScale.z);
    }

    public void changeHiddenParts (int pattern)
    {
        // Indexes the serialized pattern array directly; 0 applies the first pattern.
        this.pattern[pattern].changePattern();
    }
}
