/*
 * Plays the skill visual for config 1. Create stores the no-charge flag, and Init starts a
 * coroutine that shows the plane, applies the battle's SkillTwo damage after half a second, then
 * drops twelve booms before destroying itself.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using JsonConfig;
using System.Collections.Generic;

public class SkillOnePrefab : MonoBehaviour {


    public const string PREFAB_NAME = "Prefab/Battle/SkillOnePrefab";

    public Transform boomTrans;
    public GameObject planeGO;
    bool flag;


    public static SkillOnePrefab Create(bool flag)
    {
        GameObject prefab = GameManager.LoadPrefabRes(PREFAB_NAME, GameManager.Self.UiOterNode, Vector3.zero);
        if (prefab != null)
        {
            SkillOnePrefab skill = prefab.GetComponent<SkillOnePrefab>();
            skill.flag = flag;
            return skill;
        }
        return null;
    }
    public void Init()
    {
        StartCoroutine(ShowBoom());
    }

    IEnumerator ShowBoom()
    {
        //飞机飞入
        planeGO.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        BattleMainPrefab.self.SkillTwo(flag);
        for (int i = 0; i < 12; i++)
        {
            // Booms stack upward 90 units apart, from y 0 to 990, one every 0.2 s, about 2.4 s in
            // all.
            SkillOneBoomPrefab.Create(boomTrans,new Vector3(0, i*90,0));
            yield return new WaitForSeconds(0.2f);
        }
        Destroy(gameObject);

    }

    public void Destroyed()
    {
    }
}
