/*
 * Creates the client configs on Awake, after setting ClientConfigs.isWP8 to false.
 */
using UnityEngine;
using JsonConfig;

public class ConfigManager : MonoBehaviour {
	
	public ClientConfigs configs;

	void Awake()
	{
		ClientConfigs.isWP8 = false;
		configs = new ClientConfigs ();
	}

	// Use this for initialization
	void Start () {
	
	}
	

}
