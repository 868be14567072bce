/*
 * When its TextMeshPro text is clicked, finds the link tag under the mouse and opens that link's
 * ID as a URL.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.Events;
using RTLTMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class HyperlinkUI : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick( PointerEventData eventData )
    {
        TextMeshProUGUI pTextMeshPro = this.GetComponent<TextMeshProUGUI>();
        Vector3 mousePoint = Input.mousePosition;
        var canvas = pTextMeshPro.canvas;
        // Screen Space Overlay canvases need a null camera for this hit test; other render modes
        // use the canvas's world camera.
        Camera camera = ( canvas.renderMode == RenderMode.ScreenSpaceOverlay ) ? null : canvas.worldCamera;
		int linkTagIndex = TMP_TextUtilities.FindIntersectingLink( pTextMeshPro, mousePoint, camera );

        // カーソルがテキスト中のリンクのタグ管轄にあるかチェック
        if ( linkTagIndex == -1 ) return;

        // リンク管轄にリンクIDがあれば取得
        TMP_LinkInfo linkInfo = pTextMeshPro.textInfo.linkInfo[ linkTagIndex ];

        Application.OpenURL( linkInfo.GetLinkID() );
    }
}
