/*
 * Moves an enemy object steadily down at speed units per second after Create spawns it at a random
 * x from -290 to 289 under the given parent, and destroys it once no camera renders it.
 */
using UnityEngine;

public class EnemyPrefab : MonoBehaviour {
	public const string PREFAB_NAME = "Prefab/Enemy/EnemyPrefab";
	
	public GameObject gunGo;
	private Weapon gun;
	
	private float speed = 0.1f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(Vector3.down*speed*Time.deltaTime);
	}
	
	private void init()
	{
		gun = gunGo.GetComponent<Weapon>();
	}
	
	public static void Create(Transform tf)
	{
		GameObject go = GameManager.LoadPrefabRes(PREFAB_NAME, tf,new Vector3(Random.Range(-290,290),0f,0f));
		if(go!=null){
			EnemyPrefab prefab = go.GetComponent<EnemyPrefab>();
			prefab.init();
		}
	}
	
	private void OnBecameInvisible()
	{
		Destroy(gameObject);
	}
	
	private void OnBecameVisible()
	{
		if(gun != null)
		{
		}
		
	}
}
