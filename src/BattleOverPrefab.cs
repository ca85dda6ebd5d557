/*
 * Shows the end-of-battle result. Show loads the prefab, and Init fills it for a win (type 1) or
 * treats any other type as a fail, playing the matching particles and sound, setting the sprites
 * and the HP and gold labels, and granting gold to the player. The saved tollgate and difficulty
 * then drive the two buttons: next opens the following tollgate's detail window, and close reopens
 * the current one.
 */
using UnityEngine;
using JsonConfig;

public class BattleOverPrefab : MonoBehaviour {

    public const string PREFAB_NAME = "Prefab/Battle/BattleOverPrefab";

    public UIButton NextButton;
    public UIButton CloseButton;
    public GameObject EffectNode;
    public UILabel HpLabel;
    public UILabel GoldLabel;
    TollgateItem CurItem;
    EnDifficultType enDiffType;
    public UISprite battleResult;   // 关卡结果(胜利- 失败-)
    public UISprite evaluateSprite; // 评价

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void Init(string evaluate,EnDifficultType diffType, TollgateItem curTollgate, float hp,int Sumscore,int type,int heroId)
    {
        CurItem = curTollgate;
        enDiffType = diffType;
        GameObject resultEffect = null;
        if (type == 1)
        {
			resultEffect=GameManager.LoadPrefabRes("Particles/Victory/Particles_Victory", EffectNode.transform, Vector3.zero);
            AudioManager.PlaySound("victory");
            battleResult.spriteName = "Text_zhandoushengli";
            evaluateSprite.spriteName = "Text_" + evaluate;
            HpLabel.text = string.Format("{0}%", (int)(hp * 100));
			// A win pays a random amount from the tollgate's gold pair, scaled by 1 + AddGoldRatio
			// / 100; a fail pays the battle score with the same scaling instead.
			int TempGold=Random.Range(curTollgate.gold[0],curTollgate.gold[1]);
            GoldLabel.text = string.Format("{0}", (TempGold * (1+PlayerObject.self.AddGoldRatio/100)));
			PlayerObject.self.AddGold(TempGold * (1+PlayerObject.self.AddGoldRatio/100));
            NextButton.gameObject.SetActive(true);
            CloseButton.gameObject.SetActive(false);
        }
        else
        {
            resultEffect = GameManager.LoadPrefabRes("Particles/Fail/Particles_Fail", EffectNode.transform, Vector3.zero);
            AudioManager.PlaySound("fail");
            battleResult.spriteName = "Text_zhandoushibai";

            //失败就显示
            evaluateSprite.spriteName = "Fail_"+evaluate;
            NextButton.gameObject.SetActive(false);
            CloseButton.gameObject.SetActive(true);
            HpLabel.text = string.Format("{0}%", (int)(hp * 100));
            GoldLabel.text = string.Format("{0}", (Sumscore* (1 + PlayerObject.self.AddGoldRatio / 100)));
            PlayerObject.self.AddGold(Sumscore * (1 + PlayerObject.self.AddGoldRatio / 100));
        }

        if (resultEffect != null)
        {
            for (int i = 0; i < resultEffect.transform.childCount; i++)
            {
                // Enables children 0 up to the difficulty's enum value, so a value of 2 lights the
                // first three children of the effect.
                if (i <= (int)diffType)
                    resultEffect.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }


    //下一关卡
    public void NextButtonEvent()
    {

        // With a detail window open it moves to the next tollgate; otherwise a new window is
        // created.
        if (TollgateDetailPrafab.self != null)
        {
            if (CurItem != null)
            {
                TollgateItem t = ClientConfigs.Self.CfgTollgate.FindItem<TollgateItem>(CurItem.id + 1);
                if (t != null)
                {
                    TollgateDetailPrafab.self.SetTollgate(t);
                    TollgateDetailPrafab.self.CreateUpgradeTeachPrefab();
                }
            }
        }
        else
        {
            // Tollgate 32 reopens itself instead of looking up 33.
            int TempIndex = CurItem.id==32?CurItem.id: CurItem.id + 1;
            TollgateItem t = ClientConfigs.Self.CfgTollgate.FindItem<TollgateItem>(TempIndex);
            if (t != null)
            {
                TollgateDetailPrafab.Create(t, enDiffType);
                TollgateDetailPrafab.self.CreateUpgradeTeachPrefab();
            }
        }
        Destroy(gameObject);
    }
    public void OnClickCloseEvent()
    {
        // Reopens the same tollgate's detail window and has it create its prop automatically.
        TollgateItem t = ClientConfigs.Self.CfgTollgate.FindItem<TollgateItem>(CurItem.id);
        if (t != null)
        {
            TollgateDetailPrafab detailPrefab = TollgateDetailPrafab.Create(t, enDiffType);
			detailPrefab.AutoCreateProp();
		}
        //进入关卡详情      
        Destroy(gameObject);
    }

    //创建prefab
    public static void Show(string evaluate, EnDifficultType diffType, TollgateItem curTollgate, float hp, int Sumscore,int type, int heroId)
    {
        GameObject prefab = GameManager.LoadPrefabRes(PREFAB_NAME, GameManager.Self.uiOterNode, Vector3.zero);

        if (prefab != null)
        {
            BattleOverPrefab battleOverPrefab = prefab.GetComponent<BattleOverPrefab>();
            battleOverPrefab.Init(evaluate,diffType,curTollgate, hp, Sumscore,type, heroId);
        }
    }
}
