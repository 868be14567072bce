// Scene and prefab data (see SceneContent.cs): the music player, the settings menu and its pages (sound and BGM
// slots, window, key lists, how-to), and the windows only they open. The credits need none.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneContent
{
	/// <summary>The music player: a singer icon per character on the song row, a bar colour per character.</summary>
	[Prefab("Scene/Music")]
	static void MusicScene(GameObject prefab)
	{
		Music music = prefab.GetComponent<Music>();
		GameObject row = Get<GameObject>(Get<PS_SongList>(music, "songList"), "prefMenuItem");
		SingerIcons(Get<PS_SingerIcon>(row.GetComponent<PS_SongListItem>(), "singerIcon"));
		Set(Get<PS_ViewSpectrum>(music, "viewSpectrum"), "barColor", Charas.Select(c => new PS_ViewSpectrum.GradientColor()).ToArray());
	}

	/// <summary>A song row's singer icons: an open and a lock icon per character, in character order.</summary>
	static void SingerIcons(PS_SingerIcon singer)
	{
		Set(singer, "icons", Enumerable.Range(0, Charas.Length).Select(i =>
		{
			PS_SingerIcon.Icon icon = new PS_SingerIcon.Icon();
			Set(icon, "charaId", i);
			Set(icon, "iconOpen", Add<Image>(singer.transform, "Open_" + i));
			Set(icon, "iconLock", Add<Image>(singer.transform, "Lock_" + i));
			return icon;
		}).ToArray());
	}

	/// <summary>A song's version for a BGM slot: with vocals (the default), without, the loop; each sends its number.</summary>
	[Prefab("Win_SelectMusicType")]
	static void SelectMusicTypeWindow(GameObject prefab)
	{
		Win_SelectMusicType window = prefab.GetComponent<Win_SelectMusicType>();
		window.btnDefaulltSelect.name = "Btn_OnVo";
		window.btnDefaulltSelect.transform.SetParent(Add<RectTransform>(prefab.transform, "Buttons"), false);
		Wire(window.btnDefaulltSelect, window, "onClick", 1);
		Wire(Add<Button>(window.btnDefaulltSelect.transform.parent, "Btn_OffVo"), window, "onClick", 2);
		Wire(Add<Button>(window.btnDefaulltSelect.transform.parent, "Btn_Loop"), window, "onClick", 3);
	}

	/// <summary>The settings menu: its six entries (buttons[] order), each wired to onClock.</summary>
	[Prefab("Scene/SettingMenuSteam")]
	static void SettingMenuScene(GameObject prefab)
	{
		SettingMenu menu = prefab.GetComponent<SettingMenu>();
		Transform list = Add<RectTransform>(prefab.transform, "Buttons");
		string[] names = { "Btn_MenuSound", "Btn_MenuWindow", "Btn_MenuKeyconfigController", "Btn_MenuKeyconfigKeyboard", "Btn_MenuHowTo", "Btn_MenuCredit" };
		Button[] buttons = names.Select(n => Add<Button>(list, n)).ToArray();
		foreach (Button b in buttons) Wire(b, menu, "onClock", b.gameObject);
		Set(menu, "buttons", buttons);
	}

	/// <summary>The sound page: its two tabs, the volume rows (BGM, SE); on the BGM tab a button per slot (wired to
	/// its open), the two reset rows, and the list's rows with their singer icons.</summary>
	[Prefab("Settings_Sound")]
	static void SoundPage(GameObject prefab)
	{
		Settings_Sound page = prefab.GetComponent<Settings_Sound>();
		PS_TabController tab = Get<PS_TabController>(page, "tab");
		Set(tab, "tabIcons", new[] { Add<PS_TabIcon>(tab.transform, "Tab_Volume"), Add<PS_TabIcon>(tab.transform, "Tab_Bgm") });
		PS_VolumeMenu volume = Get<PS_VolumeMenu>(page, "volMenu");
		PS_VolumeSetting bgm = Add<PS_VolumeSetting>(volume.transform, "BGM");
		PS_VolumeSetting se = Add<PS_VolumeSetting>(volume.transform, "SE");
		Set(se, "itemType", SettingSaveData.E_VOLUME.SE_VOL);
		Set(volume, "items", new PS_BaseSettingMenuItem[] { bgm, se });
		Set(volume, "volume", new[] { bgm, se });
		PS_BgmSettingMenu menu = Get<PS_BgmSettingMenu>(page, "bgmMenu");
		PS_BgmList list = Get<PS_BgmList>(menu, "bgmList");
		list.transform.SetParent(menu.transform, false); // not under the blank slot that the slots below replace
		System.Collections.Generic.List<PS_BtnSettingBgm> items = new System.Collections.Generic.List<PS_BtnSettingBgm>();
		for (int i = 0; i < (int)SettingSaveData.E_BGM_SETTING.MAX + 2; i++)
		{
			SettingSaveData.E_BGM_SETTING slot = (SettingSaveData.E_BGM_SETTING)System.Math.Min(i, (int)SettingSaveData.E_BGM_SETTING.MAX);
			PS_BtnSettingBgm item = Add<PS_BtnSettingBgm>(menu.transform, "Item_" + i);
			Set(item, "itemType", slot);
			Set(item, "bgmList", list);
			if (slot == SettingSaveData.E_BGM_SETTING.MAX) Set(item, "resetType", PS_BtnSettingBgm.E_RESET_TYPE.E_PUZZLE + (i - (int)slot));
			Wire(item.GetComponent<Button>(), item, "open");
			items.Add(item);
		}
		Set(menu, "items", items);
		Set(menu, "btnSelect", items[0].GetComponent<Button>());
		foreach (string field in new[] { "prefMenuItem", "prefMenuItemShuffle" })
		{
			GameObject row = Get<GameObject>(list, field);
			row.name = "BgmItem";
			SingerIcons(Get<PS_SingerIcon>(row.GetComponent<PS_BgmListItem>(), "singerIcon"));
		}
	}

	/// <summary>The window page: the full-screen row (selected first), the size row, and Apply wired to the page.</summary>
	[Prefab("Settings_Window")]
	static void WindowPage(GameObject prefab)
	{
		Settings_Window page = prefab.GetComponent<Settings_Window>();
		Button first = Get<Button>(page, "btnSelect");
		first.name = "ItemFullScreen";
		Add<Button>(first.transform.parent, "ItemWindowSize");
		Button apply = Add<Button>(first.transform.parent, "Btn_Apply");
		Wire(apply, page, "onClick", apply.gameObject);
	}

	/// <summary>A key page's BASIC list: its first row is the confirm (A) row, below it the reset row; both wired to the list.
	/// The PUZZLE list's one page.</summary>
	[Prefab("Settings_ConfigKeyboard"), Prefab("Settings_ConfigController")]
	static void KeyPage(GameObject prefab)
	{
		PS_Keyconfig basic = Get<PS_Keyconfig>(prefab.GetComponent<Settings_Keyconfig>(), "basic");
		if (prefab.name == "Settings_ConfigController") Set(basic, "eType", Settings_Keyconfig.E_TYPE.E_CONTROLLER);
		else Set(basic, "eType", Settings_Keyconfig.E_TYPE.E_KEYBOARD);
		RectTransform pages = Get<RectTransform>(Get<PS_PageScroll>(basic, "page"), "scrollTarget");
		Button row = Add<Button>(Add<RectTransform>(Add<RectTransform>(pages, "Page_0"), "Row_A"), "Key_A");
		row.gameObject.AddComponent<PS_ConfigKeyUnit>().Key = GS_Input.E_KEY.A;
		Button reset = Add<Button>(basic.transform, "ItemResetKeySetting");
		row.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnDown = reset };
		reset.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnUp = row };
		Wire(row, basic, "onClick", row.gameObject);
		Wire(reset, basic, "onClick", reset.gameObject);
		Set(basic, "goInitBtn", new[] { row.gameObject });
		Add<RectTransform>(Get<Transform>(Get<PS_PageScroll>(Get<PS_Keyconfig>(prefab.GetComponent<Settings_Keyconfig>(), "puzzle"), "page"), "scrollTarget"), "Page_0");
	}

	/// <summary>The how-to page: a slide set per tab, each with its own scroller of three slides, page number and arrows.</summary>
	[Prefab("Settings_HowTo")]
	static void HowToPage(GameObject prefab)
	{
		PS_HowToSlides[] sets = new PS_HowToSlides[(int)Settings_HowTo.E_SLIDE_TYPE.MAX];
		for (int i = 0; i < sets.Length; i++)
		{
			sets[i] = Add<PS_HowToSlides>(prefab.transform, "Slides_" + i);
			Set(sets[i], "slideType", (Settings_HowTo.E_SLIDE_TYPE)i);
			Transform slides = Get<Transform>(Get<PS_PageScroll>(sets[i], "pageScroll"), "scrollTarget");
			for (int n = 1; n <= 3; n++) Add<RectTransform>(slides, "Slide_" + n);
		}
		Set(prefab.GetComponent<Settings_HowTo>(), "items", sets);
	}

	/// <summary>The puzzle keys page (opened by no menu entry): a button per action, the last (MAX) the reset row, each
	/// with its own key icon; the cursor starts on paint; a tab and a menu per E_MENU.</summary>
	[Prefab("Settings_Puzzle")]
	static void PuzzleKeysPage(GameObject prefab)
	{
		Settings_Controller page = prefab.GetComponent<Settings_Controller>();
		Transform list = Add<RectTransform>(prefab.transform, "Keys");
		PS_BtnChangeKey[] btns = new PS_BtnChangeKey[(int)SettingSaveData.E_KEY_ACTION.MAX + 1];
		for (int i = 0; i < btns.Length; i++)
		{
			btns[i] = Add<PS_BtnChangeKey>(list, "Key_" + (SettingSaveData.E_KEY_ACTION)i);
			Set(btns[i], "actionType", (SettingSaveData.E_KEY_ACTION)i);
			btns[i].gameObject.AddComponent<Button>();
		}
		Set(page, "btnKeySetting", btns);
		Set(page, "btnSelect", btns[0].GetComponent<Button>());
		Set(page, "goTab", new[] { Add<RectTransform>(prefab.transform, "Tab_Controller").gameObject, Add<RectTransform>(prefab.transform, "Tab_Keyboard").gameObject });
		Set(page, "goMenu", new[] { Add<RectTransform>(prefab.transform, "Menu_Controller").gameObject, Add<RectTransform>(prefab.transform, "Menu_Keyboard").gameObject });
		// the keyboard tab's key list scrolls one page
		Add<RectTransform>(Get<Transform>(Get<PS_PageScroll>(Get<PS_Keyconfig>(page, "keyboard"), "page"), "scrollTarget"), "Page_0");
	}
}
