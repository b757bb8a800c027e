/*
 * Sizes and places an orthographic camera so a fixed design height of cameraHeight units always
 * fits, whenever the screen size changes and also in the editor. OnResize first sets the size,
 * then the position, then the banner share, because the last two both read the orthographic size
 * just set. Any extra height beyond cameraHeight is treated as banner space and published in the
 * static bannerPixelsPercent.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraHelper : ScreenSizeListener {
    public bool toBottom;

    public int width = 1280;
    public int height = 720;
    public int cameraHeight = 9;
    /// <summary>
    /// Percent of screen height lying outside the design area, shared statically and rewritten on
    /// every resize.
    /// </summary>
    public static float bannerPixelsPercent = 0; 
    protected override void OnResize() {
        UpdateCameraSize();
        UpdateCameraPosition();
		bannerPixelsPercent = 100*GetBannerPixelHeight() / Screen.height;
    }

    private void UpdateCameraPosition() {
        if (toBottom) {
            float cameraHeightOrthographycSize = GetComponent<Camera>().orthographicSize;
            // Raising the camera by the extra size keeps its bottom edge at -cameraHeight, so the
            // spare space appears above the content.
            float y = cameraHeightOrthographycSize - cameraHeight;
            GetComponent<Camera>().transform.localPosition = new Vector3(0, y, -10);
        }else {
            GetComponent<Camera>().transform.localPosition = new Vector3(0, 0, -10);
        }
    }

    private void UpdateCameraSize() {
        //настраиваем камеру
        float scaleFactor = (float)width / height;
        // Если цсп получилось больше, чем на устройстве
        float cameraScaleFactor = GetScreenKoef();
        float cameraOrthographicSize;
        // With the default 1280x720 design the ratio is about 1.78; if GetScreenKoef returns 1.33
        // the size becomes 9 / 1.33 * 1.78 = 12, otherwise it stays at 9.
        if (scaleFactor > cameraScaleFactor) {
            // то нужно настроить камеру по меньшему разрешению
            cameraOrthographicSize = cameraHeight / cameraScaleFactor * scaleFactor;
        } else {
            // Защита от вылета за экран по минимуму
            cameraOrthographicSize = cameraHeight;
        }
        GetComponent<Camera>().rect = new Rect(0, 0, 1, 1);
        GetComponent<Camera>().orthographicSize = cameraOrthographicSize;
    }
	
	private float GetBannerPixelHeight(){
		float cameraHeightOrthographycSize = GetComponent<Camera>().orthographicSize;
		float bannerHeight = cameraHeightOrthographycSize - cameraHeight;
		// Pixels per world unit across the half-height; with size 12 and design 9 the banner is 3
		// units, that is a quarter of the screen height, and bannerPixelsPercent becomes 25.
		float koef = Screen.height/cameraHeightOrthographycSize;
		float bannerPixelHeight = bannerHeight*koef;
		return bannerPixelHeight;
	}
}
