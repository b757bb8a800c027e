using UnityEngine;

[ExecuteInEditMode]
public class CameraScaleFit : ScreenSizeListener {
	public Camera resizeCamera;
	public float minWidth = 9;
	public float minHeight = 16;
	
	void Awake () {
        base.Awake();	
	}

	void Resize () {
        ResizeCamera();
    }

    protected override void OnResize() {
        Resize();
    }

    private void ResizeCamera() {
        if (Camera.main == null) {
            return;
        }
        if (resizeCamera == null){
            resizeCamera = GetComponent<Camera>();
        }
        if (resizeCamera != null) {
            // Размернность экрана (относительная)
            float screenKoef = ScreenSizeListener.GetScreenKoef();
            // Размерность базовая
            float koef = minWidth/minHeight;
            // Если нет разрывов, надо выставить до 1
            if (float.IsNaN(screenKoef)) {
                screenKoef = 1;
            }
            if (float.IsNaN(koef)) {
                koef = 1;
            }
            // Хотим значение экранного коэфициента в одну сторону
            float proportion = koef / screenKoef;
            //Высота кюейки с оптимальным соотношением при текущей высоте
            float fitHeight = minHeight/2;
            // Half of minHeight is used unless the screen is narrower than minWidth by minHeight.
            // In that case the size grows by koef divided by screenKoef so minWidth still fits.
            if (proportion <= 1) {
            } else {
                fitHeight = minHeight * proportion / 2;
            }
            resizeCamera.orthographicSize = fitHeight;
        }
    }
}
