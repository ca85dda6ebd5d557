/*
 * Runs the battle tutorial overlay. Create loads it under the UI node, stores it in self and
 * records the "Teach" preference at once. While the player presses, the battle hero fires now and
 * then on a timer. Ten shots, or a horizontal drag beyond 20, move the overlay to the second node
 * and disable its collider. OnClickClose returns the battle to Runing, stops the hero, adds 500
 * gold and removes the overlay.
 */
using UnityEngine;

public class TeachPrefab : MonoBehaviour {

    public const string PREFAB_NAME = "Prefab/Battle/TeachPrefab";
    public GameObject TeachNode1;
    public GameObject TeachNode2;
    public static TeachPrefab self;
    private Hero TempHero;
    /// <summary>
    /// Number of shots fired by OpenFire, counted across presses.
    /// </summary>
    private int count;

    void Start()
    {
    }
    void Update()
    {

    }

    private void init()
    {
        if (BattleMainPrefab.self != null && BattleMainPrefab.self.hero!=null)
        {
            TempHero = BattleMainPrefab.self.hero;
        }
        // The flag is written on creation, before the tutorial is finished.
        PlayerPrefs.SetInt("Teach", 1);
    }    

    void OnDrag(Vector2 delta)
    { 
        // The hero faces the pointer's world position on every drag event.
        Vector3 TempPos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
        TempHero.ChangeDirection(TempPos);
        if (delta.x > 20 || delta.x < -20)
        {
            CancelInvoke("OpenFire");
            TempHero.SetDown(false);
            TeachNode1.SetActive(false);
            gameObject.GetComponent<BoxCollider>().enabled = false;
            TeachNode2.SetActive(true);
        }
    }

    void OnPress(bool flag)
    {
        // The interval is shorter for a faster hero: doubling atk_speed halves it.
        float interval = Defination.WeaponAtk_Speed * 1.0f / TempHero.atk_speed;
        if (flag)
        {
            TempHero.SetDown(true);
            OpenFire();
            // One shot fires at once, and the repeats start one interval later.
            InvokeRepeating("OpenFire", interval, interval);
        }
        else
        {
            CancelInvoke("OpenFire");
            TempHero.SetDown(false);
        }
    }

    void OpenFire()
    {
        // After ten shots it switches to TeachNode2 and disables the collider, with no further
        // shot.
        if (count >= 10)
        {
            CancelInvoke("OpenFire");
            TempHero.SetDown(false);
            TeachNode1.SetActive(false);
            gameObject.GetComponent<BoxCollider>().enabled = false;
            TeachNode2.SetActive(true);
            return;
        }
        TempHero.Fire();
        count += 1;
    }

    public void ShowTeach1()
    {
        TeachNode1.SetActive(true);
        TeachNode2.SetActive(false);
    }

    public void ShowTeach2()
    {
        TeachNode1.SetActive(false);
        TeachNode2.SetActive(true);
    }

    public void OnClickClose()
    {
        BattleMainPrefab.self.gameState = GameState.Runing;
        TempHero.SetDown(false);
        TempHero.StopFire();
        CancelInvoke("OpenFire");

        PlayerObject.self.AddGold(500);
        Destroy(gameObject);

    }


    public static TeachPrefab Create()
    {
        GameObject res = GameManager.LoadPrefabRes(PREFAB_NAME, GameManager.Self.uiOterNode, Vector3.zero);
        if (res != null)
        {
            self = res.GetComponent<TeachPrefab>();
            self.init();
            return self;
        }
        return null;
    }

}
