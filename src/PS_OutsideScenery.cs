/*
 * Picks the outside backdrop sprite once, at Start, from the local clock hour, then loads it by
 * key and assigns it to the renderer.
 */
using System;
using UnityEngine;

public class PS_OutsideScenery : MonoBehaviour
{
    public enum E_TIME
    {
        NOON = 6,
        EVENING = 16,
        NIGHT = 19,
    }

    [SerializeField] private SpriteRenderer sr;
    private string spriteKey;
    private const string SPRITE_NOON = "Outside_Noon";
    private const string SPRITE_EVENING = "Outside_Evening";
    private const string SPRITE_NIGHT = "Outside_Night";

    private void Start()
    {
        int nHour = DateTime.Now.Hour;
        // Hours 6 to 15 are noon and 16 to 18 evening; anything else, such as 19 or 3, falls
        // through to night.
        bool bIsNoon = nHour >= 6 && nHour < 16;
        bool bIsEvening = nHour >= 16 && nHour < 19;

        if (bIsNoon)
        {
            spriteKey = SPRITE_NOON;
        }
        else if (bIsEvening)
        {
            spriteKey = SPRITE_EVENING;
        }
        else
        {
            spriteKey = SPRITE_NIGHT;
        }

        // リソースをロード（文字列をつなげた状態でロードしなければならないため）
        SingletonMono<GS_AddressablesMng>.Instance.load<Sprite>(spriteKey);

        // The sprite is read right after the load call, with nothing awaited in between.
        sr.sprite = SingletonMono<GS_AddressablesMng>.Instance.getData(spriteKey) as Sprite;
    }
}
