/*
 * Moves a spawned bullet each physics step, applies its damage on trigger contact and destroys the
 * owning bullet object. Init must run first. It works out attack from the bullet config, the level
 * and either the difficulty (enemy bullets, DOWN) or the player's attack bonus (hero bullets, UP),
 * and it attaches firing effects. FixedUpdate then steps the bullet along the y axis.
 * OnTriggerEnter2D hurts a Hero or an Enemy depending on direction. CalculationBombRange adds
 * splash damage and decides whether the bullet is used up.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonConfig;

public class DestoryBullert : MonoBehaviour {

    public const string EFFECT_PATH = "Particles/";

    /// <summary>
    /// The object destroyed when the bullet ends; Bullet.init passes the Bullet's own game object.
    /// </summary>
    public GameObject fatherGO;
    /// <summary>
    /// Starts at Vector3.zero and only gains the per-step offset, so the local position it writes
    /// is relative to the parent: after n steps, y is n times the step.
    /// </summary>
    private Vector3 curPos;
    private BulletItem curBullet;
    private EnDirectionType direction = EnDirectionType.DOWN;
    private int attack;
    private int bomb;
    private int bomb_rang;
    private int critical;
    private int level;
    private int speed;
    private string[] Attack1effect = {"Particles_Cartridge1", "Particles_Cartridge2", "Particles_Cartridge3", "Particles_Cartridge4"};
    private string[] Attack4effect = { "Particles_bullet01", "Particles_bullet02", "Particles_bullet03", "Particles_bullet04" };
   
    void Start()
    {
    }
    void Update()
    {

    }
    void FixedUpdate()
    {
        // The bullet is destroyed as soon as its screen position falls outside the screen
        // rectangle.
        Vector3 tmpPos = GameManager.Self.cameralll.WorldToScreenPoint(transform.position);
        if (tmpPos.x < 0 || tmpPos.x > Screen.width || tmpPos.y < 0 || tmpPos.y > Screen.height)
        {
            Destroy(fatherGO);
            return;
        }

        if (BattleMainPrefab.self != null && BattleMainPrefab.self.gameState == GameState.Fail)
        {
            Destroy(fatherGO);
        }

        // speed/50 is integer division, so the step is a whole number that is then multiplied by
        // the integer value of direction: speed 120 gives 2, and speed 49 gives 0.
        curPos = curPos + new Vector3(0,speed/50 * (int)direction ,0);
        transform.localPosition = curPos;
    }

    void OnBecameInvisible()
    {
        Destroy(fatherGO);
    }    

    /// <summary>
    /// On null bulletData this returns after setting fatherGO and clearing the transform, so every
    /// stat keeps its default, including speed 0.
    /// </summary>
    public void Init(EnDirectionType type, Transform tf, BulletItem bulletData, int level, EnWeaponType weapontype, GameObject fatherGO)
    {
        this.fatherGO = fatherGO;
        Defination.ClearTrans(transform);
        if (bulletData == null)
        {
            return;
        }
        curBullet = bulletData;
        if (type == EnDirectionType.DOWN)
        {
            //  每关有关卡难度系数，每级别也有易中难3大关卡，不同关卡有不同的伤害增长系数
            attack = (int)(curBullet.attack * (1+GameManager.Self.LevelDifficulty[(int)BattleMainPrefab.self.Gamedifficulty]/100.0f) + (level - 1) * bulletData.attack_add);
        }
        else
        {
            int heroInitLevel = 1;
            if (BattleMainPrefab.self != null)
            {
                heroInitLevel = BattleMainPrefab.self.hero.initLevel;
            }
            // The cast covers only the ratio part, unlike the DOWN branch. Example: attack 100,
            // AddAtkRatio 15, level 5, initLevel 2, attack_add 8 gives 115 + 3*8 = 139. With no
            // battle scene the base level is 1.
            attack = (int)(curBullet.attack * (1 + PlayerObject.self.AddAtkRatio / 100.0f)) + (level - heroInitLevel) * bulletData.attack_add;
        }
        direction = type;
        transform.position = tf.position;
        transform.rotation = tf.rotation;
        bomb = curBullet.bomb;
        bomb_rang = curBullet.bomb_range;
        critical = curBullet.critical;
        level = curBullet.level;
        speed = curBullet.speed;

        // Firing effects apply only to hero bullets. The battle block and the tollgate block are
        // checked separately, so both run if both views exist.
        if (type == EnDirectionType.UP)
        {
            if (BattleMainPrefab.self != null)
            {
                if (BattleMainPrefab.self.Herotype == 1 || BattleMainPrefab.self.Herotype == 4)
                {
                    string effectPath = string.Format("{0}Hero{1}Attack/", EFFECT_PATH, BattleMainPrefab.self.Herotype);
                    if (BattleMainPrefab.self.Herotype == 1)
                    {
                        // Heroes 1 and 4 pick one of four effect names at random for each bullet.
                        // Hero 2 picks by weapon type instead.
                        effectPath += Attack1effect[Random.Range(0, Attack1effect.Length)];
                    }if (BattleMainPrefab.self.Herotype == 4)
                    {
                        effectPath += Attack4effect[Random.Range(0, Attack4effect.Length)];
                    }
                    GameManager.LoadPrefabRes(effectPath, transform, Vector3.zero);
                }
                if (BattleMainPrefab.self.Herotype == 2)
                {
                    if (weapontype == EnWeaponType.Center)
                    {
                        GameManager.LoadPrefabRes(EFFECT_PATH+"Hero2Attack/Particles_Attack", transform, Vector3.zero);
                    }
                    else
                    {
                        GameManager.LoadPrefabRes(EFFECT_PATH + "Hero2Attack/Particles_Attack02", transform, Vector3.zero);
                    }
                }
            }
            if (TollgateDetailPrafab.self != null && TollgateDetailPrafab.self.gameObject.activeSelf)
            {
                if (TollgateDetailPrafab.self.HeroID == 1 || TollgateDetailPrafab.self.HeroID == 4)
                {
                    string effectPath = string.Format("{0}Hero{1}Attack/", EFFECT_PATH, TollgateDetailPrafab.self.HeroID);
                    if (TollgateDetailPrafab.self.HeroID == 1)
                    {
                        effectPath += Attack1effect[Random.Range(0, Attack1effect.Length)];
                    }
                    if (TollgateDetailPrafab.self.HeroID == 4)
                    {
                        effectPath += Attack4effect[Random.Range(0, Attack4effect.Length)];
                    }
                    GameManager.LoadPrefabRes(effectPath, transform, Vector3.zero);
                }
                if (TollgateDetailPrafab.self.HeroID == 2)
                {
                    if (weapontype == EnWeaponType.Center)
                    {
                        GameManager.LoadPrefabRes(EFFECT_PATH + "Hero2Attack/Particles_Attack", transform, Vector3.zero);
                    }
                    else
                    {
                        GameManager.LoadPrefabRes(EFFECT_PATH + "Hero2Attack/Particles_Attack02", transform, Vector3.zero);
                    }
                }
            }
        }
        // The config's own effect, if any, is added after the hero effects.
        LoadBulletEffect();
       
    }

    public EnDirectionType GetDirection()
    {
        return direction;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
       
        // Nothing happens unless a battle scene exists and the game is in the Runing or Teach
        // state.
        if (other.collider2D.CompareTag("Player") || other.collider2D.CompareTag("Enemy"))
        {
            if (BattleMainPrefab.self != null)
            {
                if (BattleMainPrefab.self.gameState != GameState.Runing && BattleMainPrefab.self.gameState != GameState.Teach)
                {
                    return;
                }

                if (direction == EnDirectionType.DOWN)
                {
                    // An enemy bullet only reacts to objects that carry a Hero, and it is
                    // destroyed on the first hit.
                    Hero hero = other.gameObject.GetComponent<Hero>();
                    if (hero != null)
                    {
                        hero.BeHit(attack,transform.position,curBullet.id);
                        Destroy(fatherGO);
                    }
                }
                else if (direction == EnDirectionType.UP)
                {
                    Enemy enemy = other.gameObject.GetComponent<Enemy>();
                    if (enemy != null)
                    {
                        // r ranges from 0 to 99, so a total of 10 crits 10 times in 100; a crit
                        // doubles the damage.
                        int r = Random.Range(0, 100);
                        // The player's crit bonus is added to the bullet's value. Example:
                        // critical 10 and AddCriticalRatio 5 give r < 15, which is 15 chances in
                        // 100.
                        bool isCritical = r < critical + PlayerObject.self.AddCriticalRatio;
                        enemy.BeHit(isCritical ? attack*2 : attack, transform.position);
                        if (isCritical)
                        {
                            CritPrefab.Show(enemy.transform, transform.position);
                        }
                        // Whether the bullet survives depends on bomb: bomb 0 leaves it alive to
                        // hit further enemies, and every other value destroys it here.
                        if (CalculationBombRange(enemy,isCritical))
                        {
                            Destroy(fatherGO);
                        }
                    }
                }
            }
          
        }
    }
    /// <summary>
    /// 计算炸弹范围
    /// </summary>
    /// <returns></returns>
    private bool CalculationBombRange(Enemy enemy, bool isCritical)
    {
        // bomb 1 splashes every other enemy within bomb_rang of the bullet, measured by
        // Defination.WorldToLocalDistance. Splash deals half of attack, or the full attack on a
        // crit. With attack 100, the direct hit deals 100 or 200 and the splash deals 50 or 100.
        // Integer division turns 99 into 49.
        switch (this.bomb)
        {
            case 0:
                return false;
            case 1:
                List<Enemy> enemylist = BattleMainPrefab.self.GetJudgeAllEnemy();
                if (enemylist.Count > 0)
                {
                    for (int i = 0; i < enemylist.Count; i++)
                    {
                        if (enemy != enemylist[i])
                        {
                            float dis = Defination.WorldToLocalDistance(transform, enemylist[i].transform);
                            if (bomb_rang >= dis)
                            {
                                enemylist[i].BeHit(isCritical ? attack : attack/2, transform.position);
                                // On a crit the marker is shown over each enemy the splash reaches.
                                if (isCritical)
                                {
                                    CritPrefab.Show(enemylist[i].transform, transform.position);
                                }
                            }
                        }
                    }
                }
                break;
                // bomb 2 and any other value deal no splash but still return true.
                case 2:
                break;
            default:
                break;
        }
        return true;
    }

    private void LoadBulletEffect()
    {
        // An empty or null effect_path adds nothing. Otherwise the effect loads under "Particles/"
        // and follows the bullet.
        if (string.IsNullOrEmpty(curBullet.effect_path))
        {
            return;
        }
        GameManager.LoadPrefabRes(EFFECT_PATH + curBullet.effect_path, transform, Vector3.zero);
    }
}
