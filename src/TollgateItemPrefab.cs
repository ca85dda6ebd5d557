/*
 * One level button in the level list. Init looks up the level config and shows one of three
 * states: passed (stars and grade), current (unpassed but the player's current level, with a
 * particle effect), or closed. A click opens the detail screen only for passed or current levels.
 */
using UnityEngine;
using JsonConfig;

public class TollgateItemPrefab : MonoBehaviour
{
    // 常量
    public const string PREFAB_NAME = "Prefab/Tollgate/TollgateItemPrefab";
    public int TollgateID;  // 关卡商品配置ID

    public ImageNum nameLabel;
    public ImageNum nameLabel2;

    public UISprite evaluateSprite;
    public UISprite[] starSprite;

    public GameObject passNode;
    public GameObject NOPassNode;

    public GameObject closedNode;

    private TollgateItem cfgItem;
    private PlayerObject player;

    private bool IsPassed = false;
    void Start()
    {

    }

    void Update()
    {

    }

    void OnClick()
    {
        print("click:" + TollgateID);

        

        // player is set only in Init, so Init must run before any click.
        if (IsPassed || TollgateID == player.GetCurTollgate().id)
        {
            AudioManager.PlaySound("click", false);
            // DType is read from the list before the list is destroyed. The detail screen's back
            // button recreates the list.
            TollgateDetailPrafab.Create(cfgItem,TollgatePrefab.self.DType);
            Destroy(TollgatePrefab.self.gameObject);
        }
        else {
            print("未通关前一关卡");
        }
    }

    public void Init(int configId)
    {
        player = PlayerObject.self;
        TollgateID = configId;
        cfgItem = ClientConfigs.Self.CfgTollgate.FindItem<TollgateItem>(TollgateID);
        nameLabel.InitSmallNum(cfgItem.id);
        nameLabel2.InitSmallNum(cfgItem.id);
        // 通关
        PassTollgate passInfo = player.GetPassTollgateById(TollgateID);
        IsPassed = passInfo != null;
        if (IsPassed)
        {
            passNode.SetActive(true);
            NOPassNode.SetActive(false);
            closedNode.SetActive(false);
            for (int i = 0; i < starSprite.Length; ++i)
            {
                // Sprites 0 through star are shown, so a star value of 2 lights three sprites.
                starSprite[i].gameObject.SetActive(i <= passInfo.star);
            }

            evaluateSprite.gameObject.SetActive(true);
            evaluateSprite.spriteName = "Text_" + passInfo.evaluate;
        }
        else
        {
            // 开打
            if (TollgateID == player.GetCurTollgate().id)
            {
                passNode.SetActive(false);
                NOPassNode.SetActive(true);
                closedNode.SetActive(false);

                // Each Init on the current level loads another particle effect under this button.
                GameManager.LoadPrefabRes("Particles/TollGate/Particles_Gate", transform, Vector3.zero);
            }
            else
            {
                passNode.SetActive(false);
                NOPassNode.SetActive(false);
                closedNode.SetActive(true);
            }
        }
    }

    public static TollgateItemPrefab Create(Transform trans)
    {
        GameObject go = GameManager.LoadPrefabRes(PREFAB_NAME, trans, Vector3.zero);
        if (go != null)
        {
            return go.GetComponent<TollgateItemPrefab>();
        }

        return null;
    }
}
