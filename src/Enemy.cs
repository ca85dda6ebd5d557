/*
 * Runs one enemy from spawn to death. Create loads the monster prefab and init copies its stats,
 * scaling life by level and setting up one gun per bullet id. FixedUpdate walks the enemy down,
 * and lanes 1, 2, 7 and 8 also drift sideways, until the attack distance is reached. It then
 * switches status to Attack and calls Attack once. Attack starts a self-repeating fire cycle
 * chosen by the clip count, or the boss laser cycle. BeHit lowers life and marks the enemy Dead,
 * and Update then removes it. The shared status field ties these together: Wait makes every fire
 * callback return early.
 */
using UnityEngine;
using JsonConfig;
using System.Collections.Generic;

public class Enemy : MonoBehaviour
{
    public const string PREFAB_NAME = "Prefab/Enemy/EnemyPrefab";

    public GameObject EffectNode;
    public AnimationClip[] anim;
    public Animation Tanimation;
    public JsonConfig.MonsterItem CurMonster;
    public UIProgressBar hpBar;
    public Weapon[] gun;
    /// <summary>
    /// One bullet id per gun index. gun must have at least as many entries, since every loop
    /// indexes gun by this list.
    /// </summary>
    private List<int> bullet = new List<int>();
    /// <summary>
    /// Expected to hold a minimum and a maximum. Gold is dropped only when it has two or more
    /// entries.
    /// </summary>
    private List<int> Gold = new List<int>();
    public Vector2 goldDropPos = new Vector2(-50, 50);
    private int life;
    private int atk_speed;
    private int move_speed;
    private int boss;
    private int AttackRange;
    public EnStatusType status;
    private int level;
    /// <summary>
    /// Index of the boss's active gun, changed by BossTime.
    /// </summary>
    private int WeaponPos;
    /// <summary>
    /// Lane index passed in at spawn, used for sideways drift.
    /// </summary>
    private int xPos;
    /// <summary>
    /// Shots fired in the current boss volley.
    /// </summary>
    private int count;
    private GameObject effectGo;
    /// <summary>
    /// Set once the attack distance is within 940. BeHit ignores hits until then.
    /// </summary>
    public bool isVisible;
    void Start()
    {
    }
    void Update()
    {
        if (status == EnStatusType.Dead)
        {
            // Death is handled here rather than in BeHit, one frame after the fatal hit.
            BattleMainPrefab.self.DestroyEnemy(this);
            if (Gold.Count > 1)
            {
                // Random.Range with ints excludes the upper value, so Gold {10, 20} drops 10 to
                // 19.
                BattleMainPrefab.self.DropOutGoldSprite(transform.position, Random.Range(Gold[0],Gold[1]), goldDropPos);
            }
                DeathPrefab.Create(transform.position, CurMonster.boss==1 ? 10 :0);
            Destroy(gameObject);
            return;
        }
    }

    void FixedUpdate()
    {
        if (status == EnStatusType.Dead)
        {
            return;
        }

        // Outside Runing the enemy is frozen in Wait. Because Wait is not Attack, movement resumes
        // after the state returns, and Attack is called again on reaching range.
        if (BattleMainPrefab.self.gameState != GameState.Runing)
        {
            //状态切换
            Tanimation.Stop();
            status = EnStatusType.Wait;
            if (EffectNode != null)
            {
                EffectNode.SetActive(false);
            }
            return;
        }



        // Once attacking, the enemy stops moving, and its fire callbacks keep themselves going.
        if (status == EnStatusType.Attack) return;

        float Distance = Defination.AttackDistance(transform);
        if (Distance <= 940)
        {
            isVisible = true;
        }
        if (xPos == 1 || xPos == 2)
        {
           
            // Lane 1 starts drifting right 150 units before its attack distance and lane 2 starts
            // 75 units before. With AttackRange 300, lane 1 drifts from a distance of 450.
            if (Distance <= AttackRange + (3 - xPos)*75)
            {
                 transform.localPosition += new Vector3(1f, 0, 0);
            }
        }

        if (xPos == 7 || xPos == 8)
        {

            // Mirror of the left lanes: lane 7 drifts left from 75 units out and lane 8 from 150
            // units out.
            if (Distance <= AttackRange + (xPos - 6) * 75)
            {
                transform.localPosition -= new Vector3(1f, 0, 0);
            }
        }

        // The threshold jitters by up to 10 each step. The descent is float, so move_speed 100
        // moves 2 units per step.
        if (Distance > AttackRange + Random.Range(-10.0f, 10.0f))
        {
            transform.localPosition -= new Vector3(0, move_speed / 50.0f, 0);
            // The loop clip restarts only on the change into Move, not on every step.
            if (status != EnStatusType.Move)
            {

                status = EnStatusType.Move;
                if (anim.Length > 0)
                {
                    anim[0].wrapMode = WrapMode.Loop;
                    Tanimation.clip = anim[0];
                    Tanimation.Play();
                }
            }
        }
        else
        {
            status = EnStatusType.Attack;

            if (EffectNode != null)
            {
                EffectNode.SetActive(true);
            }

            Attack();
        }
    }


    public void Attack()
    {
        // A boss loops anim[1] and uses the laser cycle, so it needs at least two clips.
        if (boss == 1)
        {
            Tanimation.wrapMode = WrapMode.Loop;
            Tanimation.Play(anim[1].name);
            BossTime();
            return;
        }
        if (anim.Length == 1)
        {
            // Cancelling first keeps a second entry into Attack from stacking timers. The first
            // shot comes after 1 second, and a higher atk_speed gives a shorter interval, half as
            // long when atk_speed doubles.
            CancelInvoke("OneAnimFire");
            InvokeRepeating("OneAnimFire", 1, Defination.WeaponAtk_Speed * 1f / atk_speed);
        }
        if (anim.Length == 2)
        {
            // Two clips: anim[1] plays, and TwoAnimFire fires and replays it, making a loop.
            ActiveAnimation ani = ActiveAnimation.Play(Tanimation, anim[1].name, AnimationOrTween.Direction.Forward);
            ani.eventReceiver = gameObject;
            ani.callWhenFinished = "TwoAnimFire";
        }
        if (anim.Length == 3)
        {
            // Three clips: anim[1] plays, ThreeAnimFire fires and plays anim[2], and then Attack
            // starts again.
            ActiveAnimation ani = ActiveAnimation.Play(Tanimation, anim[1].name, AnimationOrTween.Direction.Forward);
            ani.eventReceiver = gameObject;
            ani.callWhenFinished = "ThreeAnimFire";
        }
    }

    void TwoAnimFire()
    {
        if (status == EnStatusType.Wait)
        {
            return;
        }
        // Fires every gun that has a bullet id.
        for (int i = 0; i < bullet.Count; i++)
        {
            gun[i].OpenFire();
        }
        ActiveAnimation ani = ActiveAnimation.Play(Tanimation, anim[1].name, AnimationOrTween.Direction.Forward);
        ani.eventReceiver = gameObject;
        ani.callWhenFinished = "TwoAnimFire";
    }

    void OneAnimFire()
    {
        if (status == EnStatusType.Wait)
        {
            return;
        }
        for (int i = 0; i < bullet.Count; i++)
        {
            gun[i].OpenFire();
        }
    }


    void ThreeAnimFire()
    {
        if (status == EnStatusType.Wait)
        {
            return;
        }
        for (int i = 0; i < bullet.Count; i++)
        {
            gun[i].OpenFire();
        }
        // Chaining back to Attack closes the three-clip loop.
        ActiveAnimation ani = ActiveAnimation.Play(Tanimation, anim[2].name, AnimationOrTween.Direction.Forward);
        ani.eventReceiver = gameObject;
        ani.callWhenFinished = "Attack";
    }



    //  boss 攻击时间
    void BossTime()
    {
        if (status == EnStatusType.Wait)
        {
            return;
        }
        // Destroying the old gun's children also removes the laser effect attached to it in the
        // previous cycle.
        gun[WeaponPos].StopFire();
        gun[WeaponPos].gameObject.SetActive(false);
        for (int i = 0; i < gun[WeaponPos].transform.childCount; i++)
        {
            Destroy(gun[WeaponPos].transform.GetChild(i).gameObject);
        }

        // Any gun that has a bullet id can be chosen, including the same one again.
        WeaponPos = Random.Range(0, bullet.Count);
        gun[WeaponPos].gameObject.SetActive(true);
        effectGo = GameManager.LoadPrefabRes("Particles/Enemy13Attack/Particles_Laser", gun[WeaponPos].transform, Vector3.zero);
        if (!IsInvoking("BossFire"))
        {
            Invoke("BossFire", 0.1f);
        }
    }

    void BossFire()
    {
        if (status == EnStatusType.Wait)
        {
            return;
        }
        // Fires five shots 0.1 s apart. The sixth call resets count and waits 3 s before BossTime
        // picks a new gun.
        if (count < 5)
        {
            gun[WeaponPos].gameObject.SetActive(true);
            gun[WeaponPos].OpenFire();
            count++;
            if (!IsInvoking("BossFire"))
            {
                Invoke("BossFire", 0.1f);
            }
        }
        else
        {
            count = 0;
            Invoke("BossTime", 3);
        }

    }

    public void BeHit(int hurt, Vector3 vec3)
    {
        if (!isVisible)
        {
            return;
        }
        life = life - hurt;
        // The maximum uses the same formula as init. Example: life 200, life_add 50 and level 3
        // give 300, so a 60-damage hit from full life leaves 240/300 = 0.8.
        hpBar.value = life * 1f / (CurMonster.life + (level-1) * CurMonster.life_add);
        vec3.y += 0.1f;
        if (BattleMainPrefab.self != null)
        {
            BaseEffect.CreateEffectByWorldPos(string.Format("Particles/Hero{0}Attack/Particles_Blast", BattleMainPrefab.self.Herotype), transform, vec3);
            AudioManager.PlaySound("hurt", false);
        }
        if (life > 0)
        {
            // The bar appears only after the first hit the enemy survives.
            hpBar.gameObject.SetActive(true);
        }
        else
        {
            status = EnStatusType.Dead;
        }
    }


    public int GetLife()
    {
        return life;
    }

    /// <summary>
    /// With a null monster only isVisible and status are set. The bullet and Gold lists grow with
    /// AddRange, so each call appends to them.
    /// </summary>
    public void init(MonsterItem monster, int monsterLv, int xPos)
    {
        isVisible = false;
        if (monster != null)
        {
            CurMonster = monster;
            bullet.AddRange(monster.bullet);
            level = monsterLv;
            life = monster.life + (monsterLv - 1) * monster.life_add;
            atk_speed = monster.atk_speed;
            move_speed = monster.mov_speed;
            boss = monster.boss;
            AttackRange = monster.distance;
            Gold.AddRange(monster.gold);

            if (anim.Length > 0)
            {
                anim[0].wrapMode = WrapMode.Loop;
                Tanimation.clip = anim[0];
                Tanimation.Play();
            }

            for (int i = 0; i < bullet.Count; i++)
            {
                gun[i].Initfire(false, level, atk_speed, bullet[i]);
            }
            this.xPos = xPos;
        }
        status = EnStatusType.Move;
    }

    public static Enemy Create(MonsterItem monster, Transform tf, Vector3 ver3, int monsterLv, int xPos)
    {
        // monster must not be null, because its prefab name is read before init.
        GameObject res = GameManager.LoadPrefabRes("Prefab/Enemy/" + monster.prefab, tf, ver3);
        if (res != null)
        {
            Enemy enemy = res.GetComponent<Enemy>();
            enemy.init(monster, monsterLv, xPos);
            return enemy;
        }
        return null;
    }







}
