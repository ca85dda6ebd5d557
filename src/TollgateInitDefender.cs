/*
 * One selectable defender slot on the level detail screen. Init binds a DefenderItem, shows its
 * name, copies its id and clears the toggle. A click selects the slot through
 * TollgateDetailPrafab.self unless it is already previewed, and PlayAnim animates only the toggled
 * slot.
 */
using UnityEngine;
using JsonConfig;
using System.Collections.Generic;

public class TollgateInitDefender : MonoBehaviour
{
    public UISprite sprite;
    public UILabel nameLabel;
    public UIToggle toggle;

    /// <summary>
    /// Upgrade prices indexed by level - 1, read by the detail screen.
    /// </summary>
    public List<int> levelPriceList;
    private DefenderItem curDefender;
    public int id;

	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void Init(DefenderItem defender)
    {
        if (defender != null)
        {
            curDefender = defender;
            nameLabel.text = defender.name;
            this.id = curDefender.id;
            toggle = gameObject.GetComponent<UIToggle>();
            toggle.value = false;
        }
    }

    public DefenderItem GetDefender()
    {
        return curDefender;
    }

    public void OnClickThis()
    {
        if (TollgateDetailPrafab.self.HeroID != this.id)
        {
            TollgateDetailPrafab.self.InitCurSelectDefender(this);
        }
    }

    public void PlayAnim()
    {
        if (toggle.value) {
            GetComponent<Animation>().Play();
        }
        else
        {
            GetComponent<Animation>().Stop();
            gameObject.transform.localScale = Vector3.one;
        }
    }
}
