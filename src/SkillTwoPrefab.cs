/*
 * Plays the targeted skill visual: Create places the plane at the target, ShowPlane reveals it,
 * ShowBoom spawns the blast and applies the battle's SkillOne damage, and Destroyed removes go and
 * sets the battle back to running.
 */
using UnityEngine;

public class SkillTwoPrefab : MonoBehaviour {


    public const string PREFAB_NAME = "Prefab/Battle/SkillTwoPrefab";
    public GameObject go;
    public GameObject planeGO;

    public static SkillTwoPrefab Create(Vector3 pos)
    {
        GameObject prefab = GameManager.LoadPrefabRes(PREFAB_NAME, GameManager.Self.UiOterNode, Vector3.zero);
        if (prefab != null)
        {
            SkillTwoPrefab skill = prefab.GetComponent<SkillTwoPrefab>();
            // planeGO is positioned in world space, so the plane lands on the chosen enemy or aim
            // point.
            skill.planeGO.transform.position = pos;
            return skill;
        }
        return null;
    }

	/// <summary>
	/// 技能二生成时结束,技能开启
	/// </summary>
    public void Destroyed()
    {
        Destroy(go);
        BattleMainPrefab.self.gameState = GameState.Runing;
    }

    /// <summary>
    /// 炸弹结束
    /// </summary>
    public void ShowBoom()
    {
        SkillTwoBoomPrefab.Create(this.transform);
        BattleMainPrefab.self.SkillOne();
    }
    /// <summary>
    /// 打开飞机
    /// </summary>
    public void ShowPlane()
    {
        planeGO.SetActive(true);
    }

}
