/*
 * Spawns the crit effect prefab under the given parent, loading it with a zero position and then
 * setting its world position; OnClose destroys it.
 */
using UnityEngine;

public class CritPrefab : MonoBehaviour {
    public const string PREFAB_NAME = "Prefab/Battle/CritPrefab";

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void OnClose()
    {
        Destroy(gameObject);
    }

    public static void Show(Transform tf, Vector3 vecPos)
    {
        GameObject prefab = GameManager.LoadPrefabRes(PREFAB_NAME, tf, Vector3.zero);

        if (prefab != null)
        {
            prefab.transform.position = vecPos;
        }
    }
}
