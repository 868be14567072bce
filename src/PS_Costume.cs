/*
 * Dresses a character by pointing SpriteResolvers at labels of the form
 * "{costumeId}_{genderType}_{side}". init takes the head and body ids from the character's stored
 * data, and initPreview takes them from the given U_CHARA; both cache each resolver's category
 * before calling changeCostume. Any id whose label the resolver rejects is replaced with the
 * character's default and the part is retried. changeDir only swaps the final side digit of each
 * current label.
 */
using System;
using UnityEngine;
using UnityEngine.U2D.Animation;
using static PS_PartsController;

public class PS_Costume : MonoBehaviour
{
    /// <summary>
    /// Wraps one SpriteResolver. init must run before setParts, because setParts relies on the
    /// cached category.
    /// </summary>
    [Serializable]
    public class CostumeParts
    {
        [SerializeField]
        private SpriteResolver resolver;

        private string category;

        /// <summary>
        /// 초기화
        /// </summary>
        public void init()
        {
            // Caches the category from the label assigned in the editor. setParts keeps the
            // category and changes only the label.
            category = resolver.GetCategory();
        }

        /// <summary>
        /// 좌우 변경
        /// </summary>
        /// <param name="isLeft"></param>
        public void changeDir(bool isLeft)
        {
            if (resolver != null)
            {
                string categoryLabel = resolver.GetCategory();
                // Left maps to 0 and right to 1. For example, a label "A_1_0" becomes "A_1_1" when
                // facing right.
                int side = isLeft ? 0 : 1;
                string label = resolver.GetLabel();
                // Only the last character is replaced, so the side must be a single digit.
                label = label.Substring(0, label.Length - 1) + side.ToString();
                resolver.SetCategoryAndLabel(categoryLabel, label);
                resolver.ResolveSpriteToSpriteRenderer();
            }
        }

        /// <summary>
        /// 파츠 변경
        /// </summary>
        /// <param name="costumeId"></param>
        public bool setParts(string costumeId, int gender)
        {
            // 파츠 변경
            if (resolver.SetCategoryAndLabel(category, $"{costumeId}_{gender}_0"))
            {
                // The sprite is pushed to the renderer only after the resolver accepts the label.
                resolver.ResolveSpriteToSpriteRenderer();
                return true;
            }

            // False tells the caller the label does not exist, so it can fall back to a default
            // id.
            return false;
        }
    }

    [SerializeField]
    private CostumeParts headParts = null;         // 헤드 파츠

    [SerializeField]
    private CostumeParts[] bodyParts = null;       // 바디 파츠 (나중에 수가 달라질 수 있어 배열로 관리)

    private GameDef.E_CHARA charaType;
    private int gender;
    private string headId;
    private string bodyId;

    /// <summary>
    /// Compares against the default for the current charaType, so the result changes once init sets
    /// that type.
    /// </summary>
    public bool IsDefaultHead => headId == GameDef.getDefaultHeadId(charaType);
    public int HeadPattern { get; private set; }

    /// <summary>
    /// 의상 교체
    /// </summary>
    private void _setCostume()
    {
        // The head is set before the body; each resolves its own fallback independently.
        _setHead();
        _setBody();
    }

    private void _setHead()
    {
        // 헤드 성별 타입
        var headGenderType = Singleton<GameData>.Instance.CostumeTable.getGenderType(headId);

        // 기본 의상일 경우
        if (IsDefaultHead)
        {
            // A default head always uses pattern 0. Any other head looks up its pattern in
            // CostumeTable for this character.
            HeadPattern = 0;
        }
        else
        {
            HeadPattern = Singleton<GameData>.Instance.CostumeTable.getHiddenPattern(headId, charaType);
        }

        // 남 or 여 or 남녀겸용(두상)
        int genderType = -1;
        // Unisex items use resolver gender slot 2. Otherwise the character's own gender from
        // GameDef.checkGender is used.
        if (headGenderType == CostumeTable.E_GENDER_TYPE.BOTH)
        {
            // 남녀 겸용일 경우, 공용 리졸버로 변경
            genderType = 2;
        }
        else
        {
            // 그 외에는 본래 성별로 할당
            genderType = gender;
        }

        // 초기 정보로 불러와진 경우
        if (headId == "Head_000")
        {
            // The id "Head_000" is treated as unset and swapped for the default before the label
            // is built.
            headId = GameDef.getDefaultHeadId(charaType);
        }

        // 파츠 설정
        if (!headParts.setParts(headId, genderType))
        {
            headId = GameDef.getDefaultHeadId(charaType);
            // Runs again with the default id, which also recomputes the gender type and
            // HeadPattern for that id.
            _setHead();
        }
    }

    private void _setBody()
    {
        // 바디 성별 타입
        var bodyGenderType = Singleton<GameData>.Instance.CostumeTable.getGenderType(bodyId);

        // 남 or 여
        int genderType = -1;
        if (bodyGenderType == CostumeTable.E_GENDER_TYPE.BOTH)
        {
            // 남녀 겸용일 경우, 공용 리졸버로 변경
            genderType = 2;
        }
        else
        {
            // 그 외에는 본래 성별로 할당
            genderType = gender;
        }

        for (int i = 0; i < bodyParts.Length; i++)
        {
            // Once any body part rejects the id, the whole body switches to the default and every
            // part is redone. The break stops this loop so the parts do not end up mixing ids.
            if (!bodyParts[i].setParts(bodyId, genderType))
            {
                bodyId = GameDef.getDefaultBodyId(charaType);
                _setBody();
                break;
            }
        }
    }

    #region Unity Event

    /// <summary>
    /// Reads the saved head and body ids, caches resolver categories, then dresses the character.
    /// </summary>
    public void init(GameDef.E_CHARA charaType)
    {
        this.charaType = charaType;

        // 초기화
        var charaData = Singleton<GameData>.Instance.CharaData.getCharaData(this.charaType);
        headId = charaData.HEAD_ID;
        bodyId = charaData.BODY_ID;
        gender = GameDef.checkGender(this.charaType);

        headParts.init();

        for (int i = 0; i < bodyParts.Length; i++)
        {
            bodyParts[i].init();
        }

        changeCostume(headId, bodyId);
    }

    public void initPreview(GameDef.E_CHARA charaType, U_CHARA previewData)
    {
        this.charaType = charaType;

        // 초기화
        headId = previewData.HEAD_ID;
        bodyId = previewData.BODY_ID;
        gender = GameDef.checkGender(this.charaType);

        headParts.init();

        for (int i = 0; i < bodyParts.Length; i++)
        {
            bodyParts[i].init();
        }

        changeCostume(headId, bodyId);
    }

    /// <summary>
    /// 의상 교체 
    /// </summary>
    /// <param name="headId"></param>
    /// <param name="bodyId"></param>
    public void changeCostume(string headId, string bodyId)
    {
        this.headId = headId;
        this.bodyId = bodyId;

        // Null or empty ids mean the default costume for this character.
        if(string.IsNullOrEmpty(headId))
        {
            this.headId = GameDef.getDefaultHeadId(charaType);
        }

        if(string.IsNullOrEmpty(bodyId))
        {
            this.bodyId = GameDef.getDefaultBodyId(charaType);
        }
        
        _setCostume();
    }

    /// <summary>
    /// Flips the head and every body part to the same side.
    /// </summary>
    public void changeDir(bool isLeft)
    {
        headParts.changeDir(isLeft);

        for (int i = 0; i < bodyParts.Length; i++)
        {
            bodyParts[i].changeDir(isLeft);
        }
    }
    #endregion
}
