/*
 * Plays a list of dialog ids one line at a time. Each id is looked up in the dialog config and
 * shown in the left box when its position is 1, otherwise in the right box. Each click advances to
 * the next line; clicking the last line runs the callback and destroys the window.
 */
using UnityEngine;
using JsonConfig;
using System.Collections.Generic;

public class DialogPrefab : MonoBehaviour {


    public const string PREFAB_NAME = "Prefab/Battle/DialogPrefab";
    System.Action tempAction;
    int idIndex = 0;
    public GameObject LeftGo;
    public GameObject RightGo;
    public UILabel leftLabel;
    public UILabel rightLabel;

    List<int> id = new List<int>();
    DialogItem dialog;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void Init(List<int> id, System.Action callback)
    {
        LeftGo.SetActive(false);
        RightGo.SetActive(false);
        this.id.AddRange(id);
        idIndex = 0;
        tempAction = callback;
        // With an empty list nothing is shown, and the first click runs the callback.
        if (this.id.Count>0)
        {
            UpdataLable();
        }
    }

    void OnClick()
    {
        if (idIndex+1<id.Count)
        {
            idIndex++;
            UpdataLable();
        }else
        {
            // The callback is invoked without a null check, so Show needs a non-null callback.
            tempAction();
            Destroy(this.gameObject);
        }

    }
    void UpdataLable()
    {
        print(id[idIndex]);
        dialog = ClientConfigs.Self.CfgDialog.FindItem<DialogItem>(id[idIndex]);
        if (dialog.position==1)
        {
            LeftGo.SetActive(true);
            RightGo.SetActive(false);
            leftLabel.text = dialog.text;
        }
        else
        {
            RightGo.SetActive(true);
            LeftGo.SetActive(false);
            rightLabel.text = dialog.text;
        }

    }

    public static DialogPrefab Show(List<int> id, Transform tf,System.Action callback)
    {
        GameObject prefab = GameManager.LoadPrefabRes(PREFAB_NAME, tf, Vector3.zero);
      
        if (prefab != null)
        {
            DialogPrefab dialogPrefab = prefab.GetComponent<DialogPrefab>();
            if (dialogPrefab != null)
            {
                dialogPrefab.Init(id, callback);
                return dialogPrefab;
            }
        }
        return null;
    }
}
