/*
 * Static helpers for UI transforms: destroying all children of a transform, and measuring
 * distances after converting positions into a common parent's local space, GameManager's
 * UiOterNode by default.
 */
using UnityEngine;
using JsonConfig;
public class Defination : Object
{
	public static int WeaponAtk_Speed = 120;
	/// <summary>
	/// 清理trans下所有的Object
	/// </summary>
	/// <param name="trans"></param>
	public static void ClearTrans(Transform trans)
	{
		// Destroy is deferred to the end of the frame, so childCount and the indices stay valid
		// during the loop; SetActive(false) hides each child immediately.
		for (int i = 0; i < trans.childCount; i++)
		{
			trans.GetChild(i).gameObject.SetActive(false);
			Destroy(trans.GetChild(i).gameObject);
		}
	}

	public static float WorldToLocalDistance(Transform trans1, Transform trans2, Transform fatherTrans)
	{
		Transform temptransTf1 = trans1.parent;
		Transform temptransTf2 = trans2.parent;
		// Assigning parent keeps the world position, so localPosition is then expressed in
		// fatherTrans space; the original parents are restored after reading it.
		trans1.parent = fatherTrans;
		trans2.parent = fatherTrans;
		Vector3 trans1Pos = trans1.localPosition;
		Vector3 trans2Pos = trans2.localPosition;
		float distance = Vector3.Distance(trans1Pos, trans2Pos);
		trans1.parent = temptransTf1;
		trans2.parent = temptransTf2;
		return distance;
	}
	
	/// <summary>
	/// 设置合适的距离
	/// </summary>
	/// <param name="trans1"></param>
	/// <param name="trans2"></param>
	/// <returns></returns>
	public static float WorldToLocalDistance(Transform trans1, Transform trans2)
	{
		return WorldToLocalDistance(trans1, trans2, GameManager.Self.UiOterNode);
	}

	/// <summary>
	/// 设置合适的距离
	/// </summary>
	/// <param name="trans1"></param>
	/// <param name="pos2"></param>
	/// <returns></returns>
	public static float WorldToLocalDistance(Transform trans1, Vector3 pos2, Transform fatherTrans)
	{
		// pos2 is taken as already being in fatherTrans local space; only trans1 is converted.
		Transform temptransTf1 = trans1.parent;
		trans1.parent = fatherTrans;
		Vector3 trans1Pos = trans1.localPosition;
		float distance = Vector3.Distance(trans1Pos, pos2);
		trans1.parent = temptransTf1;
		return distance;
	}
	
	/// <summary>
	/// 设置合适的距离
	/// </summary>
	/// <param name="trans1"></param>
	/// <param name="pos2"></param>
	/// <returns></returns>
	public static float WorldToLocalDistance(Transform trans1, Vector3 pos2)
	{
		return WorldToLocalDistance(trans1, pos2, GameManager.Self.UiOterNode);
	}
	
	public static float AttackDistance(Transform trans1)
	{
		// Adds a fixed 1030 to the local y, e.g. y = -1000 gives 30.
		return trans1.localPosition.y + 1030;
	}
}
