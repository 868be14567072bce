/*
 * Samples the frequency spectrum of an AudioSource each frame into SpectrumData, whose length is
 * the chosen FFT size. init must run first. changeClip must be called again whenever the source's
 * clip changes, because it caches that clip's sample count.
 */
using System.Linq;
using UnityEngine;

public class PS_Spectrum : MonoBehaviour
{
    public enum FFT_Resolution
    {
        _8192 = 8192,
        _4096 = 4096,
        _2048 = 2048,
        _1024 = 1024,
        _512 = 512,
        _256 = 256,
        _128 = 128,
        _64 = 64
    }

    [Tooltip("64-8192の間の2の累乗の数字")]
    [SerializeField]
    private FFT_Resolution FFT_res = FFT_Resolution._512;

    [Tooltip("フーリエ変換の窓関数指定")]
    [SerializeField]
    private FFTWindow FFT_wf = FFTWindow.Triangle;

    private AudioSource source;
    private float length;

    public FFT_Resolution FFT_Res { get { return FFT_res; } }

    public float[] SpectrumData;

    public void init( AudioSource source )
    {
        this.source = source;

        SpectrumData = new float[(int)FFT_res];
        changeClip();
    }

    public void changeClip()
    {
        var clip = source.clip;
        // length is channels times samples per channel; for example, a stereo clip of 100000
        // samples gives 200000.
        var samples = new float[clip.channels * clip.samples];
        length = samples.Length;
    }

    public void lateUpdate()
    {
        if (source == null)
        {
            return;
        }

        if (source.isPlaying && source.timeSamples < length)
        {
            source.GetSpectrumData(SpectrumData, 0, FFT_wf);
        }
        else
        {
            // When the source is stopped or past length, an all-zero array replaces SpectrumData,
            // so readers see flat values.
            SpectrumData = Enumerable.Repeat(0f, (int)FFT_res).ToArray();
        }
    }

}
