using UnityEngine;

public class PlayerGold : MonoBehaviour {

    public ImageNum goldTrans;

    public static PlayerGold self;

    // Use this for initialization
	void Start () {
        // Assigned here so AddGold can refresh this display when gold changes.
        self = this;
        UpdateGold();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void UpdateGold()
    {
        // Needs PlayerObject.self to be set already.
        goldTrans.Init(PlayerObject.self.Gold);
    }
}
