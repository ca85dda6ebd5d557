using UnityEngine;
using JsonConfig;
/// <summary>
/// One slot on the lucky wheel. type: 1 defender, 2 money, 3 diamonds.
/// </summary>
public class LotteryItemPrefab : MonoBehaviour {
	
	//类型1 防御塔 2 钱 3 钻石
	public int type;
	
	public int id;
	public int num;
	
	public int randNum = 10;
	
	//接受消息用
	public string getInfo;
	
	public UIToggle toggle;
	
	public LuckyPrefab fatherGO;
	
	
	public Vector3 scale
	{
		// The selected slot is drawn at 1.5 scale. Its z scale is 0, while the unselected z scale
		// is 1.
		get{return toggle.value?new Vector3(1.5f,1.5f,0f):Vector3.one;}
	}
	
	// Use this for initialization
	void Start () {
		toggle = this.gameObject.GetComponent<UIToggle>();
		// All slots share toggle group 1, so selecting one deselects the others.
		toggle.group = 1;
		toggle.startsActive = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	public void SelectThis()
	{
		toggle.value=true;
	}
	
	public void DisSelectThis()
	{
		toggle.value = false;
	}
	
	public void LotteryShow()
	{
		
	}
}
