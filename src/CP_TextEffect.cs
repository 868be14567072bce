/*
 * Reveals a UI Text one character at a time by rebuilding its mesh. Each ModifyMesh call fades in
 * the current character's six vertices, appends them to an accumulated output stream, and moves to
 * the next character once it is fully opaque. When the character index runs past the vertex
 * stream, bEnd is set and later rebuilds leave the mesh as generated. Call init() to bind the Text
 * and reset() to restart.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Rendering;

public class CP_TextEffect : BaseMeshEffect
{
    private const int VERTEX_COUNT = 6;

    private bool bEnd;
    private float fAlpha;
    private int nCharaCount;
    private int nDeleteChara;
    private List<UIVertex> listInput;
    private List<UIVertex> listOutput;

    Text cText;
                
    public CP_TextEffect()
    {
        listInput = new List<UIVertex>();
        listOutput = new List<UIVertex>();
        reset();
    }

    ~CP_TextEffect()
    {
        listInput = null;
        listOutput = null;
    }

    public override void ModifyMesh(VertexHelper vh)
    {
        if(bEnd)
        {
            return;
        }

        vh.GetUIVertexStream(listInput);
        // After reset() on a partly shown text, rebuilds discard the accumulated output until the
        // first character completes, so the earlier characters vanish.
        if(0 == nCharaCount && 0 < nDeleteChara)
        {
            for(int i = 0; i < listInput.Count; ++i)
            {
                UIVertex cVertex = listInput[i];
                cVertex.color.a = 0;
                listInput[i] = cVertex;
            }
            listOutput.Clear();
        }

        int nStart = (nCharaCount) * VERTEX_COUNT;
        if (listInput.Count <= nStart)
        {
            bEnd = true;
            return;
        }

        // Alpha goes 128, then 256 clamped to 255, so each character takes two rebuilds to become
        // opaque.
        fAlpha += 128;
        if (255 <= fAlpha)
        {
            fAlpha = 255; ;
        }

        for (int i = nStart; i < nStart + VERTEX_COUNT; ++i)
        {
            UIVertex vertex = listInput[i];
            vertex.color.a = (byte)fAlpha;
            listOutput.Add(vertex);
        }
        
        if (255 <= fAlpha)
        {
            nCharaCount++;
            fAlpha = 0;
            if(null != cText)
            {
                int nOffset = 0;
                // A rich-text tag right after the finished character is skipped as a whole. For
                // "a<b>c", index 1 moves past '>' to 4. An unclosed '<' is not skipped.
                if (nCharaCount < cText.text.Length && '<' == cText.text[nCharaCount])
                {
                    int i = nCharaCount;
                    for (; i < cText.text.Length; ++i)
                    {
                        nOffset++;
                        if ('>' == cText.text[i])
                        {
                            break;
                        }
                    }
                    if(i < cText.text.Length)
                    {
                        nCharaCount += nOffset;
                    }
                }
            }
        }

        vh.Clear();
        vh.AddUIVertexTriangleStream(listOutput);
    }

    public void init()
    {
        bEnd = false;
        nCharaCount = 0;
        fAlpha = 0;
        cText = gameObject.GetComponent<Text>();
    }

    public void reset()
    {
        bEnd = false;
        nDeleteChara = nCharaCount;
        nCharaCount = 0;
        fAlpha = 0;
    }

    public bool isEnd()
    {
        return bEnd;
    }
    
    public void skip()
    {
        nCharaCount = cText.text.Length;
    }
}
