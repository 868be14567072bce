/*
 * Holds one line of puzzle blocks, builds its clue numbers from runs of paintable blocks, and
 * tracks whether the line is fully painted or fully crossed. init must run first: it stores the
 * colours and blocks, creates the clue list, then calls _generateHintNum. checkCompleteLine and
 * checkCross are called after block states change. When a line completes, every block's state is
 * fixed, every clue takes its complete colour, and the result is reported to PS_GameMng.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

public class PS_Line : MonoBehaviour
{
    [SerializeField] private Image bg = null;

    private PS_Block[] blocks;
    private List<PS_HintNum> hintNums;

    /// <summary>
    /// These are the background colours for the idle, selected and completed line. select and
    /// deSelect switch between them.
    /// </summary>
    private Color defaultColor;
    private Color selectColor;
    private Color completeColor;

    /// <summary>
    /// This is the number of blocks with CanPaint set. The line completes when the painted count
    /// equals it.
    /// </summary>
    private int allPaintBlockCount;

    public bool IsComplete { get; private set; }
    public bool IsCrossComplete { get; private set; }




    /// <summary>
    /// Walks the blocks in order, gathering consecutive paintable blocks into a run and creating
    /// one PS_HintNum per run. For example, the pattern paintable, paintable, not, paintable gives
    /// clues 2 and 1, with indices 0 and 1.
    /// </summary>
    private void _generateHintNum(PS_StageSetting settings)
    {
        var HintNumPref = SingletonMono<GS_AddressablesMng>.Instance.getData("Pref_HintNum") as GameObject;

        List<PS_Block> sequenceBlocks = new List<PS_Block>();
        for(int i=0;i<blocks.Length;++i)
        {
            if(blocks[i].CanPaint)
            {
                sequenceBlocks.Add(blocks[i]);
            }
            else
            {
                // A non-paintable block ends the current run; the clue is indexed by the clue
                // count so far.
                if(sequenceBlocks.Count>0)
                {
                    var go = Instantiate(HintNumPref);
                    PS_HintNum comp = go.GetComponent<PS_HintNum>();

                    comp.init(hintNums.Count, sequenceBlocks.Count, settings, sequenceBlocks.ToArray(), transform);

                    hintNums.Add(comp);                       
                }

                sequenceBlocks.Clear();
            }
        }
        // A run that reaches the end of the line has no non-paintable block to close it, so it is
        // emitted here.
        if(sequenceBlocks.Count>0)
        {
            var go = Instantiate(HintNumPref);
            PS_HintNum comp = go.GetComponent<PS_HintNum>();

            comp.init(hintNums.Count, sequenceBlocks.Count, settings, sequenceBlocks.ToArray(), transform);

            hintNums.Add(comp);
        }

        allPaintBlockCount = blocks.Where(x => x.CanPaint == true).Count();

        //모두 비색칠
        if (allPaintBlockCount == 0)
        {
            var go = Instantiate(HintNumPref);
            PS_HintNum comp = go.GetComponent<PS_HintNum>();
            // sequenceBlocks is empty at this point, so this clue gets Num 0 and no blocks.
            // checkCompleteLine then compares the painted count against 0, so the line can
            // complete during setup.
            comp.init(hintNums.Count, sequenceBlocks.Count, settings, sequenceBlocks.ToArray(), transform);
            hintNums.Add(comp);

            checkCompleteLine();
        }
    }


    public void init(Vector2 size,Color defaultColor,Color compColor,PS_Block[] blocks,PS_StageSetting settings)
    {
        GetComponent<RectTransform>().sizeDelta = size;
        this.defaultColor = defaultColor;
        this.completeColor = compColor;
        this.selectColor = settings.Skin.SelectHintBgColor;
        this.blocks = blocks;

        bg.color = defaultColor;
        allPaintBlockCount = 0;
        
        // The list must exist before _generateHintNum runs, because each clue's index is the
        // list's Count at the time it is created.
        hintNums = new List<PS_HintNum>();

        _generateHintNum(settings);
    }

    public void checkCompleteLine()
    {
        // Only blocks in the PAINT state are counted. Completion compares this count with
        // allPaintBlockCount and nothing else.
        int paintCount = blocks.Where(x => x.State == PS_BlockData.E_STATE.PAINT).Count();
        IsComplete = (paintCount == allPaintBlockCount);

        // Per-clue colouring happens only while assist is on. The ShouldCompleteCheck guard stops
        // clues that are already met from being counted again.
        if (PS_GameMng.Instance.IsAssistOn)
        {
            for (int i = 0; i < hintNums.Count; ++i)
            {
                if (hintNums[i].ShouldCompleteCheck && hintNums[i].isComplete())
                {
                    hintNums[i].complete();
                }
            }
        }            

        if (IsComplete)
        {
            // 라인 완료 정리
            bool isWrong = completeLine(false);

            PS_GameMng.Instance.completeLine(isWrong);

            for (int i = 0; i < blocks.Length; ++i)
            {
                blocks[i].completeLine();
            }            
        }
    }

    public void checkCross()
    {
        //Cross 개수가 다른곳 블럭 개수와 같으면 끝
        int crossCount = blocks.Where(x => x.State == PS_BlockData.E_STATE.CROSS).Count();
        int noPaintBlockCount = blocks.Where(x => x.CanPaint == false).Count();
        // This compares counts only: the line is crossed when the number of CROSS blocks equals
        // the number of non-paintable blocks, whichever blocks carry the crosses.
        IsCrossComplete = (crossCount == noPaintBlockCount);
    }

    /// <summary>
    /// Passes isHint to each block's fixState and returns true if any block was MISS before it was
    /// fixed. All clues take their complete colour, whether or not assist is on.
    /// </summary>
    public bool completeLine(bool isHint)
    {
        bool isWrong = false;
        for (int i = 0; i < blocks.Length; ++i)
        {
            if (blocks[i].State == PS_BlockData.E_STATE.MISS)
                isWrong = true;

            blocks[i].fixState(isHint);
        }
        for(int i=0;i<hintNums.Count;++i)
        {
            hintNums[i].complete();
        }
        return isWrong;
    }

    public void select()
    {
        bg.color = selectColor;
    }
    public void deSelect()
    {
        // The complete colour is restored only once IsComplete is set; otherwise the default
        // colour is restored.
        bg.color = IsComplete ? completeColor : defaultColor;
    }

    public int getPaintCount()
    {
        return blocks.Where(x => x.State == PS_BlockData.E_STATE.PAINT).Count();
    }

    public int getCrossCount()
    {
        return blocks.Where(x => x.State == PS_BlockData.E_STATE.CROSS).Count();
    }
}
