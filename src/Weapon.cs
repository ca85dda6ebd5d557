/*
 * Fires one gun slot. Initfire records bullet id, level and direction (up for heroes, down
 * otherwise), and OpenFire spawns one configured bullet at this transform and plays the fire clip.
 * For side guns, Hero5Anim2 starts a 3-second ping-pong sweep and Hero5Anim swings them back to
 * zero over 0.2 seconds.
 */
using UnityEngine;
using JsonConfig;

public class Weapon : MonoBehaviour {
	
	private int BulletId;
	private EnDirectionType direction;
	private int level;
	public EnWeaponType type;
	
	public GameObject effectGO;
	public AudioClip fireAudioClip;

	private TweenRotation rot;
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}
		
	public void Initfire(bool isHero,int level, int atk_speed = 1, int bullet = 1)
	{
		BulletId = bullet;
		this.level = level;
		if(effectGO != null)
			effectGO.SetActive(false);
		if(isHero)
		{				
			direction = EnDirectionType.UP;
		}
		else
		{			
			direction = EnDirectionType.DOWN;
		}
		
	}
	
	public void StopFire()
	{
		// Cancels only OpenFire calls scheduled through Invoke on this component.
		CancelInvoke("OpenFire");
	}
	/// <summary>
	/// 开火事件
	/// </summary>
	public void OpenFire()
	{		
		BulletItem bulletItem = ClientConfigs.Self.CfgBullet.FindItem<BulletItem>(BulletId);		
		if(bulletItem != null)
		{
			Bullet.Create(bulletItem,direction,this.transform,level,type);

			AudioManager.PlaySound(fireAudioClip);
		}		
	}

	public void Hero5Anim()
	{
		// Clearing rot lets the next Hero5Anim2 start a new sweep; until then its null check
		// blocks restarts.
		rot = null;
		switch (type) {
		case EnWeaponType.Center:
			break;
		case EnWeaponType.Left:
		case EnWeaponType.Right:
			Vector3 from = transform.localRotation.eulerAngles;
			from.z = from.z>0?from.z:360 + from.z;
			TweenRotation swingBack  = UITweener.Begin<TweenRotation>(this.gameObject,0.2f);
			swingBack.from = from;
			swingBack.to = Vector3.zero;
			break;
		default:
			break;
		}
	}

	public void Hero5Anim2()
	{
		if (rot != null) return;
		switch (type) {
		case EnWeaponType.Center:
			break;
		case EnWeaponType.Left:
			rot  = UITweener.Begin<TweenRotation>(this.gameObject,3f);
			rot.from = new Vector3(0,0,-10);
			rot.to = new Vector3(0,0,20);
			rot.style = UITweener.Style.PingPong;
			break;
		case EnWeaponType.Right:
			rot  = UITweener.Begin<TweenRotation>(this.gameObject,3f);
			rot.from = new Vector3(0,0,10);
			rot.to = new Vector3(0,0,-20);
			rot.style = UITweener.Style.PingPong;
			break;
		default:
			break;
		}
	}
}
