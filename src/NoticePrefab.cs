/*
 * Shows one banner from AllNode, chosen by the notice type's enum value, and adds a warning sound
 * for bosses; OnClose destroys it.
 */
using UnityEngine;

public class NoticePrefab : MonoBehaviour {

    public const string PREFAB_NAME = "Prefab/Battle/NoticePrefab";
    public GameObject[] AllNode;
    

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void Init(NoticeType type)
    {
        // Each listed type activates AllNode at its own enum value, so the array order must follow
        // the enum; any other value shows nothing.
        switch (type)
        {
            case NoticeType.Monster:
                AllNode[(int)type].SetActive(true);
                break;
            case NoticeType.EndMonster:
                AllNode[(int)type].SetActive(true);
                break;
            case NoticeType.CreamMonster:
                AllNode[(int)type].SetActive(true);
                break;
            case NoticeType.BossMonster:
                AllNode[(int)type].SetActive(true);
                AudioManager.PlaySound("BOSSWarning");
                break;
          
            default:
                break;
        }
    }

    public void OnClose()
    {
        Destroy(gameObject);
    }

    public static void Show(Transform tf,NoticeType type)
    {
        GameObject prefab = GameManager.LoadPrefabRes(PREFAB_NAME, tf, Vector3.zero);

        if (prefab != null)
        {
            NoticePrefab noticePrefab = prefab.GetComponent<NoticePrefab>();
            noticePrefab.Init(type);
        }
    }
}
