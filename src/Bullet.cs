/*
 * Spawns a bullet prefab and hands its stats to the DestoryBullert component, which does the
 * moving and hitting. Create chooses the parent: the battle scene's bullet node if a battle is
 * open, or else the tollgate detail view's defender node if that view is active. It returns null
 * when neither is available or the prefab fails to load.
 */
using UnityEngine;
using JsonConfig;

public class Bullet : MonoBehaviour {
    public DestoryBullert BulletGo;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// Copies the pose of the firing point, then passes this bullet's own game object as the object
    /// that DestoryBullert destroys on hit or exit.
    /// </summary>
    private void init(BulletItem bullet, EnDirectionType direction, Transform bulletTf,int level,EnWeaponType weapontype)
    {
        transform.position = bulletTf.position;
        transform.rotation = bulletTf.rotation;

        BulletGo.Init(direction, bulletTf,bullet, level,weapontype,gameObject);
    }

    public static Bullet Create(BulletItem bullet, EnDirectionType direction, Transform bulletTf,int level ,EnWeaponType weapontype)
    {
        GameObject res = null ;
        if (BattleMainPrefab.self != null)
        {
             // The prefab path is "Prefab/Bullet/" plus bullet.prefab.
             res = GameManager.LoadPrefabRes("Prefab/Bullet/"+bullet.prefab, BattleMainPrefab.self.BulletTf, Vector3.zero);
        }else if (TollgateDetailPrafab.self != null && TollgateDetailPrafab.self.gameObject.activeSelf)
        {
             res = GameManager.LoadPrefabRes("Prefab/Bullet/"+bullet.prefab, TollgateDetailPrafab.self.DefenderTf, Vector3.zero);
        }
      
        if (res != null)
        {
            Bullet bulletGo = res.GetComponent<Bullet>();
            bulletGo.init(bullet, direction, bulletTf, level,weapontype);
            return bulletGo;
        }
        return null;
    }
}
