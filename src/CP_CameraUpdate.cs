using UnityEngine;

public class CP_CameraUpdate : MonoBehaviour {

    public  Vector2         vecAspect = Vector2.one;

    private Camera          camera;
    private float           fAspect;
    private Vector2         vecScreenBuf;

    // Use this for initialization
    private void Awake() {
        camera          = GetComponent<Camera>();
        vecScreenBuf    = new Vector2((float)Screen.width, (float)Screen.height);
        fAspect         = vecAspect.x / vecAspect.y;
        _updateCameraSize();
    }

    private void OnDestroy() {
    }

    // Update is called once per frame
    private void Update () {
        // Compares the stored width with the screen width and the stored height with the screen
        // height.
        if((int)vecScreenBuf.x != Screen.width || (int)vecScreenBuf.y != Screen.height) {
            _updateCameraSize();
       }
    }

    /// <summary>
    /// 画面サイズ変更時にカメラのViewPortをアスペクト比に合わせて変更する
    /// </summary>
    private void _updateCameraSize () {
        float _fAspect  = (float)Screen.width / (float)Screen.height;       // 現在のアスペクト比

        // 現在のアスペクト比に応じて、ViewPortを調整
        {
            float _fBuf;

            // アスペクト比を基準に、レンダリング幅を求める
            if ( fAspect <= _fAspect ) {
                _fBuf           = fAspect / _fAspect;
                camera.rect  = new Rect( 0.5f - _fBuf * 0.5f, 0f, _fBuf, 1f);
            } else {
                _fBuf           = _fAspect / fAspect;
                camera.rect  = new Rect( 0f, 0.5f - _fBuf * 0.5f, 1f, _fBuf);
            }
            this.vecScreenBuf.x  = Screen.width;
            this.vecScreenBuf.y  = Screen.height;
        }
    }
}
