/*
 * Shows a transient message: Show or ShowError instantiates the prefab under the UI root and sets
 * the label; an alpha tween fades it in after delayTime, then plays its animation, and
 * OnAnimationCompleteEvent destroys it 0.1 seconds later.
 */
using UnityEngine;

public class SystemAlarmPrefab : MonoBehaviour {

    public const string PREFAB_NAME = "Prefab/UI/SystemAlarmPrefab";

    public UILabel  label;

    public float    delayTime;

    private UIPanel mPanel;

    /// <summary>
    /// Holds only the most recently shown instance; each Show or ShowError call overwrites it.
    /// </summary>
    private static SystemAlarmPrefab self;
    private void Start()
    {

    }

    private void setText(string text,float delayTime)
    {
        this.label.text = text;
        this.delayTime = delayTime;
        // The panel is fetched here because DelayAppear writes its alpha immediately after.
        mPanel = gameObject.GetComponent<UIPanel>();
        DelayAppear();
    }

    private void setText(int text, float delayTime)
    {
        this.label.text = text.ToString();
        this.delayTime = delayTime;
        mPanel = gameObject.GetComponent<UIPanel>();
        DelayAppear();
    }

    private void OnTimerEvent()
    {
        Destroy(gameObject);
    }

    private void OnAnimationCompleteEvent()
    {
        // Invoke resolves the method by its string name, so OnTimerEvent must keep that name.
        base.Invoke("OnTimerEvent", 0.1f);
    }

    private void AnimPlay()
    {
        base.animation.Play();
    }

    /// <summary>  
    /// 设置渐隐显示功能  
    /// </summary>  
    private void DelayAppear()
    {
        mPanel.alpha = 0.01f;
        //动态添加透明度渐变脚本，并对照设置各项属性  
        TweenAlpha ta = TweenAlpha.Begin(this.gameObject, 0.01f, 1f);
        ta.delay = delayTime;       //延时显示  
        ta.eventReceiver = this.gameObject;
        // The finish callback is a method name sent to eventReceiver, so AnimPlay must keep its
        // name.
        ta.callWhenFinished = "AnimPlay";
        
    }

    public static void Show(string text, float delayTime)
    {
        GameObject go = GameManager.LoadPrefabRes(PREFAB_NAME, GameManager.Self.UIRootNodeTF, new Vector3(0, -100, -100));
        if (go != null)
        {
            self = go.GetComponent<SystemAlarmPrefab>();
            self.setText(text, delayTime);
        }
    }


    public static void ShowError(int iErrorID, float delayTime)
    {
        // Error ID 2 shows nothing.
        if (iErrorID == 2)
        {
            return;
        }
        GameObject go = GameManager.LoadPrefabRes(PREFAB_NAME, GameManager.Self.UIRootNodeTF, new Vector3(0, -100, -100));
        if (go != null)
        {
            self = go.GetComponent<SystemAlarmPrefab>();
            self.setText(iErrorID, delayTime);
        }
    }
}
