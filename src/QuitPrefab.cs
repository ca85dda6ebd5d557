using UnityEngine;

/// <summary>
/// Android exit dialog, kept to a single instance through self.
/// </summary>
public class QuitPrefab : MonoBehaviour {
    public const string PREFAB_NAME = "Prefab/UI/QuitPrefab";
    public static QuitPrefab self = null;
    bool flag;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //安卓退出界面 继续
    public void OnClickContinueButton()
    {
        // Continuing resumes a battle in progress, if there is one.
        if (BattleMainPrefab.self != null) {
            BattleMainPrefab.self.OnClickContinueButton();
        }
        Destroy(gameObject);
        self = null;
        
    }
    //安卓退出界面 退出
    public void OnClickQuitButton()
    {
        // Exit goes through the billing SDK callback when payment is enabled; otherwise the game
        // quits at once.
        if (GameManager.Self.IsOpenPay)
        {
            CmBillingAndroid.Instance.ExitWithCallback("GameManager", "QuitGame");
        }
        else
        {
            GameManager.Self.QuitGame("1");
        }
    }

    /// <summary>
    /// Does nothing when a dialog already exists.
    /// </summary>
    public static void Create() {
        if (self == null)
        {
            GameObject go = GameManager.LoadPrefabRes(PREFAB_NAME, GameManager.Self.propNode, Vector3.zero);
            if (go != null)
            {
                self = go.GetComponent<QuitPrefab>();


            }
        }
    }


}
