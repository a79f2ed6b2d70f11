using UnityEngine;
using System.Collections;
[System.Serializable]
public class farclip_layer : MonoBehaviour
{
	
	public float[] layer_dis ;
	[System.NonSerialized]
	public static bool high;
	
	public farclip_layer()
	{
		// One entry per layer; a 0 entry makes that layer use the camera far clip. Values set in
		// the inspector replace this array.
		layer_dis = new float[32];
	}
	
	public virtual void  Start (){
		camera.layerCullDistances = layer_dis;
	}
	
	public virtual void  Main (){
	}
}
[System.Serializable]
public class lod_manager : MonoBehaviour
{
	public lod_manager()
	{
	}
	//Main function for lods 
	public float max_lod;	//how far player could see high resolution object
	public GameObject high_mod;	//high resolution model
	public GameObject low_mod;	//low resolution model
	public GameObject cha; 
	public float dis;
	public int id;
	public bool flip_high_low;
	
	public int child_count;
	
	public virtual void  Start (){
		child_count = transform.childCount;
		//get the reference of the player
		cha = Camera.main.gameObject;
		//prepare for the LOD calculation for every immediate child under LOD_models
		for (int i = 0; i<transform.childCount; i++)
		{
			high_mod = transform.GetChild(i).gameObject;
			// Leaves every descendant of the child inactive but the child itself active.
			high_mod.SetActiveRecursively(false);
			high_mod.active=true;
		}
	}
	//loop through every immediate child under LOD_models
	public virtual void  LOD (){
		for (int i = 0; i < transform.childCount; i++)
		{
			high_mod = transform.GetChild(i).gameObject;
			high_mod.active =true;
			dis = Vector3.Distance(cha.transform.position,high_mod.transform.position);
			if (dis <=max_lod)
			{	
				//turn on or off high or low resolution model, set it to both active and deactive to avoid bug
				if (!flip_high_low)
				{
					// Inside max_lod with no flip, descendants end active and the child itself
					// inactive; flip_high_low swaps which state near and far get.
					high_mod.SetActiveRecursively(true);
					high_mod.active = false;
				}else{
					high_mod.SetActiveRecursively(false);
					high_mod.active = true;
						}

			}else{	
					if (!flip_high_low)
					{
						high_mod.SetActiveRecursively(false);
						high_mod.active = true;
					}else{
						high_mod.SetActiveRecursively(true);
						high_mod.active = false;
					}
				}
	
		}
	}
	public virtual void  Update (){
	}
	public virtual void  Main (){
		// The first run is offset by id times 0.1 s, so id 3 starts at 0.3 s; managers with
		// different ids spread their distance checks over separate frames. Repeats every 0.3 s.
		InvokeRepeating("LOD",0+id*0.1f,0.3f);
	}
}
[System.Serializable]
public class river : MonoBehaviour
{
	public float scroll_speed;
	
	public virtual void  Update (){
		 // Mathf.Repeat keeps the offset in the range 0 to 1: at time 10 and speed 0.25 the raw
		 // value is -2.5, giving 0.5.
		 renderer.material.SetTextureOffset ("_MainTex", new Vector2(Mathf.Repeat(-Time.time * scroll_speed, 1), 0));
	}
	
	public virtual void  Main (){
	}
}
[System.Serializable]
public class ani_event : MonoBehaviour
{
	public ani_event()
	{
	}
	//ani_event is for animation event in certain animations
	public PlayerCharacter cha_con;	//the script for player character
	public GameObject cha_atk;	//player attack object
	public GameObject cha_ex;	//player expolrsion object
	public GameObject enemy_atk;	//enemy attack object
	public enemy_con enemy_con;	//enemy script
	public float atk_time;	//attack time
	public float ex_time;	//expolrsion time
	public virtual void  Start (){
		//make sure all attack object are disabled at first
		if ((cha_atk))
		{
			cha_atk.collider.enabled = false;
		}
		if ((enemy_atk))
		{
			enemy_atk.collider.enabled = false;
		}
		if ((cha_ex))
		{
			cha_ex.collider.enabled = false;
		}
	}
	
	public virtual void  Update (){
		//time manager for attack and expolrsion object
		if (atk_time > 0)
		{
			atk_time -= Time.deltaTime;
		}else{
			if ( ((cha_atk)) && cha_atk.collider.enabled)
			{
				cha_atk.collider.enabled = false;
			}
			if ( ((enemy_atk)) && enemy_atk.collider.enabled)
			{
				enemy_atk.collider.enabled = false;
			}
			}
		
		if (ex_time > 0)
		{
			ex_time -= Time.deltaTime;
		}else if ( ((cha_ex)) && cha_ex.collider.enabled){
			cha_ex.collider.enabled = false;
			}
	}
	//for player character
	public virtual void  reset_do (){
		this.cha_con.cha_do = false;
	}
	
	public virtual void  enemy_reset_do (){
		this.enemy_con.cha_do = false;
	}
	
	public virtual void  do_atk (float atk_t){
		// Whichever attack collider is assigned stays on for atk_t seconds, and Update turns it off.
		atk_time = atk_t;
		//enable attack object if called
		if ((cha_atk))
		{
			cha_atk.collider.enabled = true;
		}
		if ((enemy_atk))
		{
			enemy_atk.collider.enabled = true;
		}
	}
	
	public virtual void  do_ex (float ex_t){
		ex_time=ex_t;
		if ((cha_ex))
		{
			cha_ex.collider.enabled=true;
		}
	}
	
	public virtual void  des_root (){
		// Removes the whole object tree, not only this object.
		Destroy(transform.root.gameObject);
	}
	
	public virtual void  Main (){
	}
}
[System.Serializable]
public class atk_dir_con : MonoBehaviour
{
	//atk_dir for auto attack lock. When attacking, player can get rotate and face to the locked enemy
	
	public GameObject cha;	//player character
	
	public virtual void  OnTriggerEnter ( Collider other  ){
		if (other.gameObject.tag=="enemy")
		{
			cha.transform.forward=other.transform.position-cha.transform.position;
			var dir = cha.transform.forward;
			// Zeroing y after facing the enemy keeps the player upright.
			dir.y = 0;
			cha.transform.forward = dir;
		}
	}
	public virtual void  Main (){
	}
}
[System.Serializable]
public class burn_manager : MonoBehaviour
{	
	//burn_manager is for enemy spawning
	[System.NonSerialized]
	public static int cur_eneny;	//current active enemies
	[System.NonSerialized]
	public static int killed;	//total enemies killed during this play
	public int max_enemy;	//enemy cap
	public GameObject enemy;	//enemy object
	public GameObject[] pos;//enemy spawn postions
	
	public virtual void  Start (){
		cur_eneny = 0;
		killed = 0;
	}
	//enemy spawning
	public virtual void  burn (){
		// cur_eneny falls only when an enemy dies in enemy_con, so this caps living enemies.
		if (cur_eneny < max_enemy)
		{
			//randomly generate eneny at one of the spawn position
			Instantiate(enemy, pos[Random.Range(0, pos.Length)].transform.position, transform.rotation);
			cur_eneny++;
		}
	}
	//increase max_enemy every 2 seconds 
	public virtual void  up_max (){
		// Integer division: killed 0 gives a cap of 4, killed 7 gives 6, killed 30 gives 14.
		max_enemy = 4+killed/3;
	}
	
	public virtual void  Update (){
	}
	
	public virtual void  Main (){
		InvokeRepeating("burn",0,1);
		InvokeRepeating("up_max",0,2);
	}
}
[System.Serializable]
public class cam_con : MonoBehaviour
{
	//cam_con for camera and input control, and the second touch point manage
	public float cam_dis;	//camera dis to the player
	public GameObject cha;	//player character
	public PlayerCharacter cha_con;	//the script for player character
	
	public GameObject attack_button; //hard code attack button for test on pc
	
	public GameObject ex_button;//hard code explosion button for test on pc
	
	public GameObject pause_button;
	
	public float touch_range;	//for joystick valuse setting
	public Vector2 move_org;	//touch point for player moving
	public Vector2 move_dir;	//touch valus for player moving
	public Vector2 rot_org;	//touch point for camera rotation
	public Vector2 rot_dir;	//touch valus for camera rotation
	public float first_touch_time;	//swipe timging for camera rotation
	
	
	public bool needreset;	
	
	public GameHud ui;
	//about grenade
	public float ex_time;	//time for grenade reload
	public AudioClip atk_sound;
	public AudioClip ex_sound;
	
	public virtual void  Start (){
		// Screen.width is an int, so this divides as integers: 1280 gives 128.
		touch_range = Screen.width/10;
		// Buttons are squares of one eighth of the screen width: at 1280 the attack button is 160
		// px at x 1120.
		attack_button.guiTexture.pixelInset = new Rect(Screen.width*7/8,0,Screen.width/8,Screen.width/8);
		ex_button.guiTexture.pixelInset = new Rect(Screen.width*5.8f/8,0,Screen.width/8,Screen.width/8);
		pause_button.guiTexture.pixelInset = new Rect(Screen.width*7/8,Screen.height*4/6,Screen.width/13,Screen.width/13);
	}
	
	public virtual void  Update (){
		for( int i = 0; i < Input.touchCount; i ++ ) 
		{
			if (Input.touches[i].position.x < Screen.width/2) //if touch pos at left half to screen
			{
				//joystick valuse
				if (Input.touches[i].phase == TouchPhase.Began)
				{
					move_org = Input.touches[i].position;
				}
				// The stick origin drifts toward the finger at 0.5 times deltaTime per frame, so a
				// held stick slowly recentres.
				move_org = Vector2.Lerp(move_org,Input.touches[i].position,Time.deltaTime*0.5f);
				move_dir = Input.touches[i].position-move_org;
				// Each axis is clamped on its own, so the stick range is a square of plus or minus
				// touch_range, not a circle.
				if (move_dir.x > touch_range)
					move_dir.x = touch_range;
				else if (move_dir.x < -touch_range)
					move_dir.x = -touch_range;
					if(move_dir.y > touch_range)
					move_dir.y = touch_range;
				else if (move_dir.y < -touch_range)
					move_dir.y = -touch_range;
				//play character ani
				if (cha_con.action<1)
				{
					cha_con.action = 1;
					cha_con.cha_do = true;
				}
				if (Input.touches[i].phase == TouchPhase.Ended)
				{
					move_org = Vector2.zero;
					move_dir = Vector2.zero;
					if (cha_con.action==1)
					{
						cha_con.action = 0;
						cha_con.cha_do = true;
					}
				}
			}else{//if touch pos at right half to screen
				
					//attack button 
					if (Input.touches[i].phase == TouchPhase.Began)
					{
						if (attack_button.guiTexture.HitTest(Input.touches[i].position))
						{
							if (cha_con.action!=2)
							{
							cha_con.action = 2;
							cha_con.cha_do = true;
							StartCoroutine(do_sound(0, 0.3f));
							}
							// Set on every attack tap, even during an attack, so a tap mid-swing
							// keeps the combo going.
							cha_con.lianji_time = Time.time;
						}else if (ex_button.guiTexture.HitTest(Input.touches[i].position))
						{
							// The button's active flag doubles as the grenade cooldown; pause also
							// clears it, resume restores it only once the cooldown is over, and the
							// cooldown code below restores it only when unpaused and alive.
							if (ex_button.active)
							{
								cha_con.action = 4;
								cha_con.cha_do = true;
								//loop agagin after 5 sec
								ex_time = 5;
								ex_button.active =false;
								StartCoroutine(do_sound(1, 0.2f));
							}
						}else if (pause_button.guiTexture.HitTest(Input.touches[i].position))
						{
							if (pause_button.active)
							{
								// Touches still run while timeScale is 0, so the same button
								// resumes the game.
								if (Time.timeScale != 0)
								{
									ui.pauseui.SetActiveRecursively(true);
									attack_button.active =false;
									ex_button.active =false;
									ui.gameui.SetActiveRecursively(false);
									Time.timeScale = 0;
								}else{
									Time.timeScale = 1;
									ui.pauseui.SetActiveRecursively(false);
									attack_button.active =true;
									ex_button.active =ex_time <= 0;
									ui.gameui.SetActiveRecursively(true);
								}
							}	
						}else{
							//camera rotation valuse
							rot_org = Input.touches[i].position;
							first_touch_time = Time.time;
						}
					}
					// A zero rot_org means no rotation touch is held.
					if (rot_org != Vector2.zero)
					{
						rot_org = Vector2.Lerp(rot_org,Input.touches[i].position,Time.deltaTime*0.5f);
						rot_dir = Input.touches[i].position-rot_org;
						
						if (rot_dir.x > touch_range)
							rot_dir.x = touch_range;
						else if (rot_dir.x < -touch_range)
							rot_dir.x = -touch_range;
						if(rot_dir.y > touch_range)
							rot_dir.y = touch_range;
						else if (rot_dir.y < -touch_range)
							rot_dir.y = -touch_range;
					}
					if (Input.touches[i].phase == TouchPhase.Ended)
					{
						rot_org = Vector2.zero;
						rot_dir = Vector2.zero;
					}
				
			}
		}
		//reach when all touch ended
		if (Input.touchCount ==0)
		{
			rot_org = Vector2.zero;
			rot_dir = Vector2.zero;
			move_org = Vector2.zero;
			move_dir = Vector2.zero;
			if (cha_con.action == 1)
			{
				cha_con.action = 0;
				cha_con.cha_do = true;
			}
			
		}
		//explosion button cool down top process
		if (ex_time > 0)
		{
			ex_time-=Time.deltaTime;
		}else if (!ex_button.active && cha_con.cha_hp >0 && Time.timeScale != 0){
			ex_button.active = true;
		}
		
		// Stick input is turned into camera space, so pushing up moves toward where the camera
		// faces.
		cha_con.move_dir = transform.TransformDirection (new Vector3 (move_dir.x,0, move_dir.y));
		//camera rotation
		transform.RotateAround(cha.transform.position, new Vector3(0,rot_dir.x,0), Mathf.Abs(rot_dir.x/touch_range*100)*Time.deltaTime);
		var new_pos = transform.position;
		// Vertical drag moves the camera height opposite the finger, up to 10 units per second at
		// full deflection.
		new_pos.y = transform.position.y -rot_dir.y/touch_range *10*Time.deltaTime;
		transform.position = new_pos;
	}

	//sound play after time x
	public virtual IEnumerator  do_sound ( int type  ,  float time  ){
		// Scaled time, so the sound is held back while paused.
		yield return new WaitForSeconds(time);
		if (type == 0)
		{
			AudioSource.PlayClipAtPoint(atk_sound,cha.transform.position);
		}else{
			AudioSource.PlayClipAtPoint(ex_sound,cha.transform.position);
			}
	}
	
	public virtual void  LateUpdate (){
		
		//camera movement
		transform.position = transform.position + transform.forward * (Vector3.Distance(transform.position,cha.transform.position)-cam_dis) *Time.deltaTime*5;
		var cam_pos = transform.position;
		cam_pos.y = Mathf.Lerp(transform.position.y,cha.transform.position.y+2,Time.deltaTime*2);
		transform.position = cam_pos;
		transform.LookAt(cha.transform.position+new Vector3(0,1,0)); 
	}
	public virtual void  Main (){
	}
}
[System.Serializable]
public class PlayerCharacter : MonoBehaviour
{
	//PlayerCharacter for player character
	public float cha_hp;	//player hp
	public float speed;
	public GameObject cha_ani;//player animation location
	public CharacterController character;
	
	public Vector3 move_dir;	//player move direction
	public int action;	//player action animation
	
	public bool cha_do;	//activate selected animation or not
	
	public float action_time;
	
	public int attack_type;//different attack combo
	
	public bool dead;
	
	public float lianji_time;
	//fx
	public GameHud ui;	
	
	public cam_con cam_con;
	public AudioClip hurt_sound;
	public AudioClip dead_sound;

	public virtual void  Start (){
		cha_hp = 3;	//player character basic hp
		character = (CharacterController)gameObject.GetComponent(typeof(CharacterController));//method to get component
		action = 0;//set the default player action to idle
		cha_do = true;
		attack_type = 0;
		//set different animation timing
		cha_ani.animation["run"].speed = 1.2f;
		cha_ani.animation["taunt"].speed = 1.4f;
		cha_ani.animation["attack01"].speed = 2;
		cha_ani.animation["attack02"].speed = 2;
		cha_ani.animation["attack03"].speed = 1.5f;
		cha_ani.animation["attack05"].speed = 2.2f;
		dead = false;
		lianji_time = 0;
	}
	
	public virtual void  Update (){
		if (!dead)
		{	//start animation player by cha_do
			if (action == 0)
			{
				if (cha_do)
				{
					cha_do = false;
					cha_ani.animation.CrossFade ("idle",0.3f); //CrossFade method to perform animations
				}
				
			}else if (action == 1){
					if (cha_do)
					{
						cha_do = false;
						cha_ani.animation.CrossFade ("run",0.3f); //CrossFade method to perform animations
					}
				}else if (action == 2)
						{//perform attack types
							// cha_do stays true for the whole attack until reset_do clears it;
							// only then is the next combo step chosen.
							if (cha_do)
							{
								if (attack_type == 0)
								{
									cha_ani.animation.CrossFade("attack02",0.1f);
								}else if (attack_type ==1){
									cha_ani.animation.CrossFade("attack01",0.1f);
								}else if (attack_type ==2){
									cha_ani.animation.CrossFade("attack05",0.1f);
								}
							}else{
									// A tap within 0.3 s of the attack ending advances the combo 0
									// to 1 to 2 and back to 0; a slower tap restarts at attack02.
									if (Time.time-lianji_time < 0.3f)
									{
										if ( attack_type < 2)
										{
											attack_type++;	
										}else{
											attack_type = 0;
											}
									}else{
										attack_type = 0;
										}
									action = 0;
									cha_do = true;
								}
						}else if (action == 3){
								if (cha_do)
								{
									cha_ani.animation.CrossFade ("hit",0.1f);
								}else{
									action = 0;
									cha_do = true;
									}
							}else if (action == 4){
									if (cha_do)
									{
										cha_ani.animation.CrossFade ("taunt",0.1f);
									}else{
										action = 0;
										cha_do = true;
										}
								}
		
			// Moving is allowed only while idle or running.
			if (move_dir != Vector3.zero && action <=1)
			{
				//character rotation depend on the joystick movement
				transform.forward= Vector3.Lerp(transform.forward,move_dir.normalized,Time.deltaTime*15);
				var dir = transform.forward;
				dir.y = 0;
				// Zeroing y keeps the character upright after the blend toward a camera-space
				// direction that can tilt.
				transform.forward = dir;
				//charactercontroller around with speed
				character.Move(transform.forward * Time.deltaTime * speed);
			}
			//applying gravaty
			character.Move(-transform.up*Time.deltaTime*5);
		}
		//dead ani
		if (action == 5 && cha_do)
		{
			cha_ani.animation.CrossFade ("death",0.1f);
		}
	}
	//collision manager
	public virtual IEnumerator  OnTriggerEnter ( Collider other  ){
		if (!dead)
		{
			if (other.gameObject.tag == "enemy_atk")
			{
				cha_hp-=1;
				if (cha_hp > 0){
					//hurt ani
					AudioSource.PlayClipAtPoint(hurt_sound,transform.position);
					action = 3;
					cha_do = true;
				}else{
					// Guards against running the death sequence twice.
					if (action!=5)
					{
						//dead ani
						AudioSource.PlayClipAtPoint(hurt_sound,transform.position);
						AudioSource.PlayClipAtPoint(dead_sound,transform.position);
						action = 5;
						cha_do = true;
						dead = true;
						// Keeps the higher of this run's kill count and the stored best.
						if (burn_manager.killed > PlayerPrefs.GetInt("best",0))
							PlayerPrefs.SetInt("best",burn_manager.killed);
						// The final UI appears after 2 s; OnTriggerEnter may be a coroutine in
						// Unity.
						yield return new WaitForSeconds(2);
						ui.finalui.SetActiveRecursively(true);
						cam_con.attack_button.active =false;
						cam_con.ex_button.active =false;
						cam_con.pause_button.active =false;
						ui.gameui.SetActiveRecursively(false);
					}
				}
			}
		}
	}
	public virtual void  Main (){
	}
}
[System.Serializable]
public class enemy_ai : MonoBehaviour
{
	//enemy ai
	public float max_speed;	//enemy jog speed for closeup with player
	public enemy_con enemy_con;	//enemy script
	public Vector3 move_dir;	//enemy movement direction
	public int ai_action;	//enemy next action
	public GameObject player;	//player gameobject
	public float dis;	//distance away from player
	public float ai_level;
	//start enemy ai
	public virtual void  Start (){
		player = GameObject.FindWithTag("Player");
		ai();
		ai_level = burn_manager.killed;
		
	}
	//random change ani state every 1-1.5 second
	public virtual void  ai (){
		//adjust the intelligence by total enemy killed
		ai_level = burn_manager.killed;
		// Chase threshold falls with kills: 0 kills gives 0.5, 15 kills gives 0, and beyond that
		// it is negative, so chasing is then always chosen.
		var random_for_action = 0.5f-ai_level/30;
		//get the distance for enemy to player
		dis = Vector3.Distance(transform.position,player.transform.position);
		if (enemy_con.action!=4 && enemy_con.action!=3)
		{	//enemy distance more then 30 will start chasing player without stop
			
			if (dis>30)
			{
				ai_action = 1;
				
			}else if (dis>2)	{//enemy distance between 30 to 2 has a certan chance to chasing and attack player
					
					if (Random.value>random_for_action)
					{
						ai_action = 1;
						
					}else{
						ai_action = 0;
						
						}
				}else{	//enemy distance less then 2  has a certan chance to attack player
					//the higher the ai_level, the harder to stop and attack
					random_for_action = 0.9f-ai_level/30;
					if (Random.value>random_for_action)
					
					{
						ai_action = 2;
						transform.forward=player.transform.position-transform.position;
					}else{
						ai_action = 0;
						
						}
				}
			//take action
			enemy_con.contrl_cha (ai_action);
		}
	}
	//enemy chasing
	public virtual void  Update (){
		// A dead enemy no longer turns or changes speed.
		if (enemy_con.action!=4)
		{
			//increase the ai sensitive to player movement
			if(ai_action == 1)
			{
				//jog speed uplifting
				enemy_con.cur_speed = Mathf.Lerp(enemy_con.cur_speed,max_speed,Time.deltaTime*2);
				transform.forward=player.transform.position-transform.position;
			}else{
				//stop
				enemy_con.cur_speed = Mathf.Lerp(enemy_con.cur_speed,0,Time.deltaTime*2);
			}
			//if enemy gets hit, they will focus on the player for sure
			if(enemy_con.action == 1 ||enemy_con.action == 3)
			{
				transform.forward=player.transform.position-transform.position;
			}
		}
	}
	
	public virtual void  Main (){
		// The interval is drawn once per enemy, between 0.5 and 1.5 s, and ai first repeats after
		// 1 s; Start has already called ai once.
		InvokeRepeating("ai",1,Random.value+0.5f);
	}
}
[System.Serializable]
public class enemy_con : MonoBehaviour
{
	//for the enenmy movement, to gain all vars, please check out the script of PlayerCharacter, they are almost identical	
	public float ai_level;
	
	public int enemy_hp;
	public CharacterController character;
	
	public float cur_speed;
	public GameObject cha_ani;
	public int action;
	public bool cha_do;
	public int walk_type;
	public int idle_type;
	public int attack_type;
	public int death_type;
	public int hurt_type;
	
	public AudioClip hurt_sound;
	public AudioClip dead_sound;
	//idle = 0, walk =1 , attack = 2, hurt = 3, death = 4
	public virtual void  Start (){
		//low hp when ai level is low 
		ai_level = burn_manager.killed;
		// ai_level is a float, so the sum is truncated only at the end: 7 kills gives 3.4, stored
		// as 3 hp; 0 kills gives 2.
		enemy_hp = (int)(ai_level/5+2);
		action = 2;
		cha_do = true;
		character = (CharacterController)gameObject.GetComponent(typeof(CharacterController));
		//customlize the ani state for the random decision
		walk_type = Random.Range(0,2);
		idle_type = Random.Range(0,2);
		attack_type = Random.Range(0,3);
		hurt_type = Random.Range(0,2);
		death_type = Random.Range(0,2);
		//adjust animation speed
		cha_ani.animation["walk"].speed = cur_speed/(1.5f+ai_level/30);
		cha_ani.animation["walk4_axes"].speed = cur_speed/(1.5f+ai_level/30);
		// Attack speed rises with kills: 0 kills gives 1.5, 30 kills gives 2.5.
		cha_ani.animation["attack1"].speed = 1.5f+ai_level/30;
		cha_ani.animation["attack2"].speed = 1.5f+ai_level/30;
		cha_ani.animation["attack3"].speed = 1.5f+ai_level/30;
		cha_ani.animation["gethit1"].speed = 1.5f;
		cha_ani.animation["gethit2"].speed = 1.5f;
		
	}
	
	public virtual void  Update (){
		//movement and animation system
		if (action!=4)
		{
			if (action == 0)
			{
				if (cha_do)
				{
					cha_do = false;
					if (idle_type==0)
					{
						cha_ani.animation.CrossFade ("idle2",1);
					}else if (idle_type==1){
						cha_ani.animation.CrossFade ("idle1",1);
						}
				}
				
			}else if (action == 1){
					if (cha_do)
					{
						cha_do = false;
						if (walk_type==0)
						{
							cha_ani.animation.CrossFade ("walk",0.3f);
						}else if (walk_type==1){
							cha_ani.animation.CrossFade ("walk4_axes",0.3f);
							}
					}
					//character statup speed
					cha_ani.animation["walk"].speed = cur_speed/1.5f;
					cha_ani.animation["walk4_axes"].speed = cur_speed/1.5f;
					character.Move(transform.forward * cur_speed * Time.deltaTime);
				}else if (action == 2)
						{
							if (cha_do)
							{
								if (attack_type == 0)
								{
									cha_ani.animation.CrossFade("attack1",0.1f);
								}else if (attack_type ==1){
									cha_ani.animation.CrossFade("attack2",0.1f);
								}else if (attack_type ==2){
									cha_ani.animation.CrossFade("attack3",0.1f);
								}
							}else{
									attack_type = Random.Range(0,3);
									action = 0;
									cha_do = true;
								}
						}else if (action == 3){
								if (cha_do)
								{
									if (hurt_type==0)
									{
										cha_ani.animation.CrossFade ("gethit2",0.1f);
									}else if (hurt_type==1){
										cha_ani.animation.CrossFade ("gethit1",0.1f);
										}
										character.Move(transform.forward * cur_speed * Time.deltaTime);
								}else{
									hurt_type = Random.Range(0,2);
									action = 0;
									cha_do = true;
									}
							}
		if (action != 1)
		{
			cur_speed = Mathf.Lerp(cur_speed,0,Time.deltaTime*2);
		}
		//gravar
		character.Move(-transform.up * 9 * Time.deltaTime);
		}
		// Once dead, no movement or gravity runs; the controller is disabled on death.
		if (action == 4)
		{
			if (cha_do)
			{
				if (death_type==0)
				{
					cha_ani.animation.CrossFade ("death1",0.1f);
				}else if (death_type==1){
					cha_ani.animation.CrossFade ("death4",0.1f);
					}
			cha_do = false;
		}
			
	}
	}
	//applying logic to make sure enemy will not get run over
	public virtual void  LateUpdate (){
		// Flattening forward keeps the enemy upright after facing a player at another height.
		var dir = transform.forward;
		dir.y = 0;
		transform.forward = dir;
	}
	//for ai to give the control to certain action
	public virtual void  contrl_cha ( int in_action  ){
		action = in_action;
		cha_do = true;
	}
	//collision management
	public virtual void  OnTriggerEnter ( Collider other  ){
		//enemy_atk collider is set outside of the chracter so they might also activate this physic, thats why I used this method to prevent this bug
		if (other.gameObject.tag == "cha_atk")
		{
			// Only a living enemy can be hit, so one death decrements cur_eneny and increments
			// killed exactly once even if more attack triggers arrive.
			if (enemy_hp>0)
			{
				enemy_hp--;
				if (enemy_hp>0)
				{
					AudioSource.PlayClipAtPoint(hurt_sound,transform.position);
					// A negative speed makes the forward Move in the hurt branch push the enemy
					// backwards as knockback; Update then eases it back toward 0.
					cur_speed = -5;
					action=3;
					cha_do = true;
				}else{
					AudioSource.PlayClipAtPoint(hurt_sound,transform.position);
					AudioSource.PlayClipAtPoint(dead_sound,transform.position);
					cur_speed=-10;
					action=4;
					cha_do = true;
					character.enabled=false;
					burn_manager.cur_eneny--;
					burn_manager.killed++;
				}
			}
		}else if (other.gameObject.tag == "cha_ex" && enemy_hp>0){
				// A grenade takes 5 hp, enough to kill any enemy below 15 kills.
				enemy_hp-=5;
				if (enemy_hp>0)
				{
					AudioSource.PlayClipAtPoint(hurt_sound,transform.position);
					cur_speed = -5;
					action=3;
					cha_do = true;
				}else{
					AudioSource.PlayClipAtPoint(hurt_sound,transform.position);
					AudioSource.PlayClipAtPoint(dead_sound,transform.position);
					cur_speed=-10;
					action=4;
					cha_do = true;
					character.enabled=false;
					burn_manager.cur_eneny--;
					burn_manager.killed++;
				}
			}
	}
	public virtual void  Main (){
	}
}
[System.Serializable]
public class enemy_hp : MonoBehaviour
{
	public int s;	//hp var
	public virtual void  Start (){
	}
	
	public virtual void  Update (){
	}
	
	public virtual void  Main (){
	}
}
[System.Serializable]
public class eneny_change : MonoBehaviour
{
	//change enemy skin
	public Texture2D[] enemy_tex; //texture array
	
	public virtual void  Start (){
		//randomly get eneny tex
		gameObject.renderer.material.mainTexture = enemy_tex[Random.Range(0, enemy_tex.Length)];
	}
	
	public virtual void  Main (){
	}
}
[System.Serializable]
public class loadlevel_new : MonoBehaviour
{
	//loadlevel_new works like loading screen
	[System.NonSerialized]
	public static string level_name; //the loaded level name is assigned by this var
	
	public virtual IEnumerator  Start (){
		// Pause leaves timeScale at 0, and WaitForSeconds runs on scaled time, so without this
		// reset the wait below would never finish when arriving from a paused game.
		Time.timeScale = 1;//recover timescale, set it back to normal
		yield return new WaitForSeconds(0.3f);	//load the level
		Application.LoadLevel(level_name);
	}
	
	public virtual void  Main (){
	}
}
[System.Serializable]
public class startui : MonoBehaviour
{
	//startui is for start menu
	public GameObject start_button;	//start button placed outside camera
	
	public virtual void  Start (){
		
	}
	
	public virtual void  Update (){
		for( int i = 0; i < Input.touchCount; i ++)
		{
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.touches[i].position.x,Input.touches[i].position.y,0));
			RaycastHit hit = new RaycastHit();
			// Only hits within 20 units count; on a miss hit.collider is null.
			Physics.Raycast (ray, out hit, 20);
			// Only a touch's first frame starts the game.
			if (Input.touches[i].phase == TouchPhase.Began && hit.collider == start_button.collider)
			{
				loadlevel_new.level_name = "test01";
				Application.LoadLevel("loading");	//start loading
			}
		}
	}
	
	public virtual void  Main (){
	}
}
