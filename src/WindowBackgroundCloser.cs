/*
 * Drives a full-screen background widget placed under a popup: it stretches far past the UI root,
 * fades in on Start, can fade out while sliding the popup's children back, and can close its
 * parent on click. Start looks up the popup components on the parent and the own collider before
 * the first resize and animation, and Close uses those lookups. GetWidget caches the widget and
 * records its starting alpha, which later fade-ins return to.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UIWidget))]
public class WindowBackgroundCloser : ScreenSizeListener {
    /// <summary>
    /// Three times the UI root size in each direction, so the background still covers the screen at
    /// other aspect ratios.
    /// </summary>
    public const float BackgroundScale = 3f;
    public bool closeOnClick;
    public bool ignoreGuiSettings; 
    private BoxCollider boxCollider;
    private IngamePopup ingamePopup;
    private TextAnimation textAnimation;
    private ConfigPanel configPanel;
    private UIWidget uiWidget;
    private float originalAlpha;
    void Awake() {
        base.Awake();  
        ApplyGuiSettings(GuiSettings.GetInstance());
        transform.localRotation = Quaternion.Euler(0, 0, 0);
        transform.localScale = Vector3.one;
    }
    private void GetNeededComponents() {

        if (transform.parent != null) {
            ingamePopup = transform.parent.GetComponent<IngamePopup>();
            textAnimation = transform.parent.GetComponent<TextAnimation>();
            configPanel = transform.parent.GetComponent<ConfigPanel>();
        }
        GetWidget();
        boxCollider = gameObject.GetComponent<BoxCollider>();
        if (boxCollider == null) {
            boxCollider = gameObject.AddComponent<BoxCollider>();
        }
    }

    void Start() {
        GetNeededComponents();
        if (ingamePopup != null) {
            // Registers itself with the popup so the popup can reach its background.
            ingamePopup.windowBackgroundCloser = this;
        }
        if (closeOnClick) {
            // Clicks reach Close through the GameObject overload, which matches the listener's
            // delegate signature.
            UIEventListener.Get(this.gameObject).onClick = Close;
        }
        
        // Called here so the widget is sized once all components are found.
        OnResize();
        StartAnimation();
    }

    /// <summary>
    /// Fades from 0 to the alpha recorded on the first GetWidget call; forced runs it even when the
    /// GUI settings turn background fades off.
    /// </summary>
    internal void StartAnimation(float duration = 0.5f, bool forced=false) {
        if (Application.isPlaying) {
            if (GuiSettings.HasBackgroundAlphaAnimation() || forced) {
                if (GetWidget() != null) {
                    GetWidget().alpha = 0;
                    NGUITools.SetActiveSelf(gameObject, true);
                    TweenAlpha tween = TweenAlpha.Begin(gameObject, duration, originalAlpha);
                    tween.from = 0;
                    tween.method = UITweener.Method.EaseOut;
                }
            }
        }        
    }

    /// <summary>
    /// Fades the background to 0 and tweens every child TweenPosition back to its from value over
    /// the same time, unless ignoreGuiSettings is set.
    /// </summary>
    internal void EndAnimation(float showHideTime) {
        if (!ignoreGuiSettings) {
            if (GuiSettings.HasBackgroundAlphaAnimation()) {
                if (Application.isPlaying) {
                    if (GetWidget() != null) {
                        TweenAlpha.Begin(gameObject, showHideTime, 0);
                        //Перемещаем все внутренности на соответствующую сторону
                        TweenPosition[] positions = GetComponentsInChildren<TweenPosition>();
                        foreach (TweenPosition position in positions) {
                            Vector3 end = position.from;
                            TweenPosition tween = TweenPosition.Begin(position.gameObject, showHideTime, end);
                            tween.method = UITweener.Method.EaseInOut;
                        }
                    }
                }
            }
        }
    }

    protected override void OnResize(){
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        if (GetWidget() != null) {
            // Lets the widget keep its box collider sized with it, so the enlarged background
            // catches clicks everywhere.
            GetWidget().autoResizeBoxCollider = true;
            // For example, a UI root 720 wide gives a widget 2160 wide.
            GetWidget().width = (int)(GuiBase.GetUIRootWidth() * BackgroundScale); // с запасом, чтобы было на любом соотношении сторон
            GetWidget().height = (int)(GuiBase.GetUIRootHeight() * BackgroundScale);
        }
        if (boxCollider != null) {
            NGUITools.UpdateWidgetCollider(boxCollider.gameObject);
        }
	}
	
	void Close(GameObject go){
		Close ();
	}
	
	/// <summary>
	/// Tries the parent's IngamePopup, then TextAnimation, then ConfigPanel, using only the first
	/// found; with none it destroys the whole parent object.
	/// </summary>
	public void Close(){
		if (ingamePopup!=null){			
			ingamePopup.Close();			
			return;
		}
		
		if(textAnimation!=null){			
			textAnimation.Close();
			return;
		}
		
		if (configPanel!=null){
			configPanel.HideSecondLevel(false);
			return;
		}
		
		NGUITools.DestroyImmediate(transform.parent.gameObject);
	}

    /// <summary>
    /// Currently empty; Awake calls it with the shared GuiSettings instance.
    /// </summary>
    public void ApplyGuiSettings(GuiSettings guiSettings) {

	}

    /// <summary>
    /// Removes box colliders one at a time until only the first, this object's own, is left.
    /// </summary>
    public void DestroyColliderClones() {
        while (gameObject.GetComponentsInChildren<BoxCollider>().Length > 1) {
            // The array is fetched again on each pass and DestroyImmediate removes the collider at
            // once, so the count drops and the loop ends.
            DestroyImmediate(gameObject.GetComponentsInChildren<BoxCollider>()[1]);
        }
    }

    /// <summary>
    /// Looks the widget up only while the cache is empty and stores its alpha at that moment as the
    /// fade-in target.
    /// </summary>
    internal UIWidget GetWidget() {
        if (uiWidget == null) {
            uiWidget = GetComponent<UIWidget>();
            originalAlpha = uiWidget.color.a;
        }
        if (uiWidget==null){
            Debug.LogError("uiWidget is null!", gameObject);
        }
        return uiWidget;
    }

    public void Disable() {
        GetWidget().alpha = 0;
        NGUITools.SetActiveSelf(gameObject, false);
    }

    public void SlowHide(float timeToAnimate) {
        TweenAlpha tween = TweenAlpha.Begin(gameObject, timeToAnimate, 0);
        // Disable runs once when the fade ends, leaving the background transparent and inactive.
        EventDelegate.Set(tween.onFinished, Disable, true);
    }
}
