/*
 * Draws spectrum bars from a PS_Spectrum. On each lateUpdate, every bar reads its bin from
 * indices, scales the value by amp and eases fillAmount toward it. play switches to live values
 * and colours the bars for a character, and stop lets the bars ease back to defSizeY.
 */
using UnityEngine;
using UnityEngine.UI;

public class PS_ViewSpectrum : MonoBehaviour
{
    [System.Serializable]
    public class GradientColor
    {
        [SerializeField]
        private Color colorStart;
        public Color ColorStart { get { return colorStart; } }
        [SerializeField]
        private Color colorEnd;
        public Color ColorEnd { get { return colorEnd; } }
    }
    
    [SerializeField]
    private float amp = 1f;
    [SerializeField]
    private float smoothTime = 0.1f;
    [Tooltip("バー16本にそれぞれサンプル番号(周波数)を割り当てる、数字は0以上GetSpectrum.FFT_res以下。サンプルごとの実際の周波数はFk = outputSampleRate * 0.5 * sampleNum / FFT_res")]
    [SerializeField]
    private GradientColor[] barColor;

    [SerializeField]
    private int[] indices;

    [SerializeField]
    private Image[] bar;

    [SerializeField]
    private float defSizeY;

    private PS_Spectrum spectrum;
    /// <summary>
    /// Per-bar SmoothDamp velocities, sized in init to match bar; _resetBar sets them back to zero.
    /// </summary>
    private float[] velocity;
    private int res;

    private bool isStop;

    private void _resetBar()
    {
        for (int i = 0; i < bar.Length; i++)
        {
            bar[i].fillAmount = defSizeY;
            velocity[i] = 0f;
        }
    }

    private void _setBarColor( int charaId )
    {
        for (int i = 0; i < bar.Length; i++)
        {
            // barColor is indexed by charaId, so it needs an entry for every id passed to play.
            bar[i].material.SetColor("_Color1", barColor[charaId].ColorStart);
            bar[i].material.SetColor("_Color2", barColor[charaId].ColorEnd);
        }
    }

    public void init( PS_Spectrum spectrum )
    {
        isStop = true;

        this.spectrum = spectrum;
        res = (int)this.spectrum.FFT_Res;
        velocity = new float[bar.Length];
        _setBarColor(0);
    }

    public void lateUpdate()
    {
        if (spectrum == null)
        {
            return;
        }

        if (isStop)
        {
            for (int i = 0; i < bar.Length; i++)
            {
                bar[i].fillAmount = Mathf.SmoothDamp(bar[i].fillAmount, defSizeY, ref velocity[i], smoothTime);
            }

            return;
        }

        for (int i = 0; i < bar.Length; i++)
        {
            // The target is the bin value times amp, capped at 1, plus defSizeY; the index is
            // clamped to 0..res-1. For example, a bin value of 0.02 with amp 20 and defSizeY 0.1
            // gives 0.5.
            var clampVal = Mathf.Clamp(Mathf.Abs(spectrum.SpectrumData[Mathf.Clamp(indices[i], 0, res - 1)]) * amp, 0f, 1f) + defSizeY;
            bar[i].fillAmount = Mathf.SmoothDamp(bar[i].fillAmount, clampVal, ref velocity[i], smoothTime);
        }
    }

    public void play( int charaId )
    {
        isStop = false;

        // Bars snap back to defSizeY with zero velocity before the live values start.
        _resetBar();
        _setBarColor(charaId);
    }

    public void stop()
    {
        isStop = true;
    }
}
