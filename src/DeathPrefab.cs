/*
 * Plays the monster death sound and bursts of death particles at a world position, then removes
 * itself once the particle system of the last burst stops.
 */
using UnityEngine;

public class DeathPrefab : MonoBehaviour {

    public const string PREFAB_NAME = "Prefab/Battle/DeathPrefab";
    public Transform EffectTrans;
    private BaseEffect effect;

	
	// Update is called once per frame
	void Update () {
        if (!effect.RootGO.particleSystem.isPlaying)
        {
            Destroy(this.gameObject);
        }
	}
    public static DeathPrefab Create(Vector3 pos, int count)
    {
        GameObject prefab = GameManager.LoadPrefabRes(PREFAB_NAME, GameManager.Self.UiOterNode, Vector3.zero);

        if (prefab != null)
        {
            DeathPrefab deathPrefab = prefab.GetComponent<DeathPrefab>();
            deathPrefab.Init(pos, count);
            return deathPrefab;
        }

        return null;
    }
    void Init(Vector3 pos,int count)
    {

        AudioManager.PlaySound(gameObject, "monster_dead");
        EffectTrans.position = pos;
        // Runs count + 1 times, each burst offset randomly within ±100 × count on x and y; count 0
        // gives one burst at the exact spot, and count 2 gives three bursts within ±200.
        for (int i=0;i<= count;i++)
        {
            Vector3 TempVec = new Vector3(Random.Range(-100*count,100*count),Random.Range(-100*count, 100*count), 0);
            effect = BaseEffect.CreateEffect("Particles/Death/Particles_Death", EffectTrans, TempVec);
        }

    }


}
