/*
 * Extension methods that set layers on a whole object tree and forward stage-level key conversion
 * to GameDef.
 */
using UnityEngine;
/*
	拡張メソッドのクラス
*/
public static class ExtensionMethods
{
	public static void SetLayerRecursively(this GameObject self, int layer)
	{
		self.layer = layer;
		// Iterating a Transform visits its direct children, and each recursive call covers that
		// child's descendants.
		foreach (Transform child in self.transform)
		{
			child.gameObject.SetLayerRecursively(layer);
		}
	}

	// GameDef.convertStageLvKey の拡張メソッド版.
	public static string convertStageLvKey(this GameDef.E_STAGE self) { return GameDef.convertStageLvKey(self); }
	public static string convertStageLvKey(this GameDef.E_CHARA self) { return GameDef.convertStageLvKey(self); }
}
