/*
 * Shows a loading screen with a random hint and a random background. It fills its progress bar
 * over about showTime seconds, then fades out and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingPrefab : MonoBehaviour
{
    public const string PREFAB_NAME = "Prefab/UI/LoadingPrefab";

    public UIProgressBar proBar;

    public UILabel infoLabel;
    public UITexture BgTexture;

    public List<Texture> textureList;
    public List<string> infoList;

    public UIAtlas atlas;

    public UIPanel mPanel;

    float showTime = 3f;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    void Init()
    {
        ShowAnim();
        proBar.value = 0;
        // Ticks every showTime / 100 = 0.03 s and adds 0.01 each tick, so about 100 ticks fill the
        // bar in roughly 3 seconds.
        InvokeRepeating("TimeEvent", 0, showTime/100);
        // The integer Random.Range excludes its upper bound, so any entry can be picked; both
        // lists need at least one entry.
        infoLabel.text = infoList[Random.Range(0, infoList.Count)];
        BgTexture.mainTexture = textureList[Random.Range(0, textureList.Count)];
    }

    void TimeEvent()
    {
        if (proBar.value >= 1)
        {
            CancelInvoke();
            DestroyAnim();
        } 
        proBar.value += 0.01f;
    }

    void ShowAnim() {
    }

    void DestroyAnim() {


        // Fades alpha to 0.01 over 0.3 s. When the fade finishes, NGUI sends Destroyed to this
        // object.
        TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.3f, 0.01f);
        ta.callWhenFinished = "Destroyed";
        ta.eventReceiver = this.gameObject;
    }

    void Destroyed() {
        Destroy(gameObject);
    }

    public static LoadingPrefab Create()
    {
        GameObject go = GameManager.LoadPrefabRes(PREFAB_NAME, GameManager.Self.propNode, Vector3.zero);
        if (go != null)
        {
            LoadingPrefab self = go.GetComponent<LoadingPrefab>();
            self.Init();
            return self;
        }

        return null;
    }
}
