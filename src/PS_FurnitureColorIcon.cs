/*
 * Shows one colour swatch in the furniture detail popup, tied to the colour set in the Inspector.
 * init fills its images from the furniture icon atlas, and initNotHave fills them with a
 * placeholder. Both highlight the swatch when its colour is the starting colour and refresh the
 * NEW badge from save data. changeColor moves the highlight and deleteNew clears the NEW flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using System;

public class PS_FurnitureColorIcon : MonoBehaviour
{
	[SerializeField]
	private FurnitureSaveData.E_COLOR color = FurnitureSaveData.E_COLOR.MIKU;

	[SerializeField]
	private GameObject	iconOn = null;

	[SerializeField]
	private GameObject	iconOff = null;

	[SerializeField]
	private GameObject iconNew = null;

	[SerializeField]
	private Image[] imgFurnitures		= null;

	[SerializeField]
	private Sprite	spNotHave	= null;


	private string furnitureId = "";

	/*初期化処理*/
	public void init( FurnitureSaveData.E_COLOR initColor, string furnitureId )
	{
		this.furnitureId = furnitureId;

		SpriteAtlas atlas = SingletonMono<GS_AddressablesMng>.Instance.getData( "Icon_Furniture" ) as SpriteAtlas;

		for( int i = 0, end = imgFurnitures.Length; i < end; ++i )
		{
			// Every image gets the same sprite, looked up in the atlas by furniture id.
			imgFurnitures[i].sprite = GX_Sprite.getSprite( atlas, this.furnitureId );
		}

		if( color == initColor )
		{
			iconOn.SetActive( true );
			iconOff.SetActive( false );
		}
		else
		{
			iconOn.SetActive( false );
			iconOff.SetActive( true );
		}

		checkNewIcon();
	}

	/*初期化処理*/
	public void initNotHave( FurnitureSaveData.E_COLOR initColor, string furnitureId )
	{
		this.furnitureId = furnitureId;

		for( int i = 0, end = imgFurnitures.Length; i < end; ++i )
		{
			imgFurnitures[i].sprite = spNotHave;
		}

		if( color == initColor )
		{
			iconOn.SetActive( true );
			iconOff.SetActive( false );
		}
		else
		{
			iconOn.SetActive( false );
			iconOff.SetActive( true );
		}

		checkNewIcon();
	}

	/*色変更処理*/
	public void changeColor( FurnitureSaveData.E_COLOR color )
	{
		if( this.color == color )
		{
			iconOn.SetActive( true );
			iconOff.SetActive( false );
		}
		else
		{
			iconOn.SetActive( false );
			iconOff.SetActive( true );
		}
	}

	/*NEWアイコン表示チェック*/
	public void checkNewIcon()
	{
		bool isNew = Singleton<GameData>.Instance.FurnitureData.isNew( furnitureId );
		iconNew.SetActive( isNew );
	}

	/*NEWチェック済み処理*/
	public void deleteNew( FurnitureSaveData.E_COLOR color )
	{
		//色が違うアイコンならcheck処理実行不可
		if( false == this.color.Equals( color ) )
		{
			return;
		}

		//NEW表示されていないならcheck処理実行不可
		if( false == Singleton<GameData>.Instance.FurnitureData.isNew( furnitureId ) )
		{
			return;
		}

		Singleton<GameData>.Instance.FurnitureData.checkNew( furnitureId );

		checkNewIcon();
	}
}
