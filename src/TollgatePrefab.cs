/*
 * Level selection list with difficulty tabs. Create stores the list in self and runs InitItemList,
 * which initializes each child as a level and scrolls toward the current one. DType reports the
 * first toggled difficulty by index. OnClosed calls closeDelegete or, without one, opens Login,
 * then destroys the list.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonConfig;

public class TollgatePrefab : MonoBehaviour
{
    public const string PREFAB_NAME = "Prefab/Tollgate/TollgatePrefab";
    public OnCloseWindowDelegete closeDelegete;

    public static TollgatePrefab self;
    public List<UIToggle> difficultToggleList;
    public List<UISprite> difficultToggleListSprite;

    public Transform TollgateItemTF;

    public UIScrollView scroll;

    public EnDifficultType DType
    {
        get { return GetDifficult(); }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        // Opens a loading overlay each time the list is enabled, including after Show(true) or
        // OnCloseDelegete.
        LoadingPrefab.Create();
    }

    void OnDrag(Vector2 delta)
    {
        if (scroll.transform.localPosition.y <= 0)
        {
          
        }
    }


    public void OnClosed()
    {
        if (closeDelegete != null)
        {
            closeDelegete();
        }
        else
        {
            Login.Create();
        }

        Destroy(gameObject);
        AudioManager.PlaySound("click", false);
    }

    public void Show(bool flag) {
        gameObject.SetActive(flag);
    }

    void InitItemList()
    {
        int tollgateID = PlayerObject.self.CurTollgateId;

        // The extra difficulty toggles appear only once the current level is past level 1.
        bool isShow = tollgateID > 1;
        // 普通模式，显示困难和自虐
        for (int i = 0; i < difficultToggleList.Count; ++i)
        {
            difficultToggleList[i].gameObject.SetActive(i == 0 ? true : isShow);
        }


        // Child order defines level ids, so child 0 is level 1.
        for (int i = 0; i < TollgateItemTF.childCount; ++i)
        {
            TollgateItemPrefab tgp = TollgateItemTF.GetChild(i).GetComponent<TollgateItemPrefab>();
            tgp.Init(i + 1);

            if (tollgateID == i + 1)
            {
                // For the current level, a local y between 0 and 960 moves the view down by that
                // y; 960 or more moves it by a fixed 960. Example: y 400 moves by -400, and y 1200
                // moves by -960. A y at or below 0 causes no move.
                if (tgp.transform.localPosition.y > 0)
                {
                    if (tgp.transform.localPosition.y < 960)
                    {
                        Vector3 v = new Vector3(0, -tgp.transform.localPosition.y, 0);
                        scroll.MoveRelative(v);
                    }
                }

                if (tgp.transform.localPosition.y >= 960)
                {
                    Vector3 v = new Vector3(0, -960, 0);
                    scroll.MoveRelative(v);
                }
            }
        }
    }

    public EnDifficultType GetDifficult()
    {
        for (int i = 0; i < difficultToggleList.Count; i++)
        {
            if (difficultToggleList[i].value)
            {
                // The toggle index is cast straight to EnDifficultType, so toggle order must match
                // enum order. Type_Nomal is returned when nothing is toggled.
                return (EnDifficultType)i;
            }
        }

        return EnDifficultType.Type_Nomal;
    }

    public void ChangeDepth()
    {
        AudioManager.PlaySound("click", false);
        for (int i = 0; i < difficultToggleList.Count; i++)
        {
            if (difficultToggleList[i].value)
            {
                ActiveAnimation.Play(difficultToggleList[i].animation, AnimationOrTween.Direction.Forward);
                // Restacks the three tab sprites so the selected tab draws on top. Index 2 gives
                // depths 4, 5, 6; index 1 gives 4, 5, 4.
                switch (i)
                {
                    case 0:
                        difficultToggleListSprite[0].depth = 6;
                        difficultToggleListSprite[1].depth = 5;
                        difficultToggleListSprite[2].depth = 4;
                        break;
                    case 1:
                        difficultToggleListSprite[0].depth = 4;
                        difficultToggleListSprite[1].depth = 5;
                        difficultToggleListSprite[2].depth = 4;
                        break;
                    case 2:
                        difficultToggleListSprite[0].depth = 4;
                        difficultToggleListSprite[1].depth = 5;
                        difficultToggleListSprite[2].depth = 6;
                        break;
                    default:
                        break;
                }
            }
        }
    }

    public void OnClickRight()
    {
    }

    public void OnClickLeft()
    {
    }

    public static TollgatePrefab Create()
    {
        GameObject go = GameManager.LoadPrefabRes(PREFAB_NAME, GameManager.Self.uiOterNode, Vector3.zero);
        if (go != null)
        {
            self = go.GetComponent<TollgatePrefab>();
            self.InitItemList();
            return self;
        }

        return null;
    }
    /// <summary>
    /// Reactivates the list, for use as a close callback from another window.
    /// </summary>
    public void OnCloseDelegete()
    {
        gameObject.SetActive(true);
    }
}
