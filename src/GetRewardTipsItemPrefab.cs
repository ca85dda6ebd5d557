/*
 * Shows one floating reward message. Show loads it under the given transform and sets its label.
 * When its animation completes, OnTimerEvent runs 0.1 s later. It removes the item from the list
 * in GetRewardTipsPrefab.self, and the last item removed also destroys that container.
 */
using UnityEngine;


public class GetRewardTipsItemPrefab : MonoBehaviour 
{
    public const string PREFAB_NAME = "Prefab/UI/GetRewardTipsItemPrefab";

    public UILabel label;
	// Use this for initialization
	void Start () {
	
	}

    void Init(string text) {
        label.text = text;
    }

    public void OnTimerEvent()
    {
        // Destroy only takes effect at the end of the frame, so the list cleanup below still runs.
        Destroy(gameObject);
        if(GetRewardTipsPrefab.self.itemTipsList.Contains(this)){
            GetRewardTipsPrefab.self.itemTipsList.Remove(this);
            if (GetRewardTipsPrefab.self.itemTipsList.Count == 0)
            {
                Destroy(GetRewardTipsPrefab.self.gameObject);
            }
        }
       

    }

    void OnAnimationCompleteEvent()
    {
        Invoke("OnTimerEvent", 0.1f);
    }

    public static GetRewardTipsItemPrefab Show(string text,Transform trans) 
    {
        GameObject obj = GameManager.LoadPrefabRes(PREFAB_NAME, trans, Vector3.zero);        
        if (obj != null)
        {
            GetRewardTipsItemPrefab rtp = obj.GetComponent<GetRewardTipsItemPrefab>();
            rtp.Init(text);
            return rtp;
        }

        return null;
    }
}
