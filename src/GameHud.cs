/*
 * Runs the in-game HUD. Start shows the game UI, hides the final and pause panels, and caches two
 * score TextMeshes. Each frame, Update checks new touches against the retry and home buttons, then
 * refreshes both scores from burn_manager.killed and the bar width from Player.cha_hp.
 */
using UnityEngine;

public class GameHud : MonoBehaviour
{
	public GameObject gameui;
	public GameObject finalui;
	public GameObject pauseui;
	public GameObject retry_button;
	public GameObject home_button;
	public GameObject retry2_button;
	public GameObject home2_button;
	public GameObject enemy_score;
	public GameObject hp_bar;
	public TextMesh textmesh;
	public GameObject enemy2_score;
	public TextMesh textmesh2;
	public PlayerCharacter Player ;
	
	// Use this for initialization
	public virtual void Start (){
		gameui.SetActiveRecursively(true);
		finalui.SetActiveRecursively(false);
		pauseui.SetActiveRecursively(false);
		// Update writes through these cached references every frame.
		textmesh = enemy_score.GetComponent(typeof(TextMesh)) as TextMesh;
		textmesh.text = (burn_manager.killed).ToString("f0");
		textmesh2 = enemy2_score.GetComponent(typeof(TextMesh)) as TextMesh;
		textmesh2.text = (burn_manager.killed).ToString("f0");
		// The bar's x scale is a third of cha_hp, so a cha_hp of 90 gives 30; y and z keep their
		// current values.
		var hp_bar_h=Player.cha_hp/3;
		hp_bar.transform.localScale= new UnityEngine.Vector3(hp_bar_h,hp_bar.transform.localScale.y,hp_bar.transform.localScale.z);
	}
	public virtual void Update (){
		for (int i =0;i<Input.touchCount;i++){
			var ray_touch = Camera.main.ScreenPointToRay (new UnityEngine.Vector3 (Input.touches [i].position.x, Input.touches [i].position.y, 0));
			var hit = new RaycastHit ();
			// Rays reach at most 20 units; if nothing is hit, hit.collider stays null.
			Physics.Raycast(ray_touch,out hit,20);
			if (Input.touches[i].phase == TouchPhase.Began){
				if (hit.collider == retry_button.collider) {
					// The target scene name goes into a static field before the shared "loading"
					// scene opens.
					loadlevel_new.level_name = "test01";
					Application.LoadLevel ("loading");
					// timeScale is global and persists across scene loads, so this keeps the next
					// scene from starting paused or slowed.
					Time.timeScale = 1;
				}
				else if (hit.collider == retry2_button.collider) {
					loadlevel_new.level_name = "test01";
					Application.LoadLevel ("loading");
					Time.timeScale = 1;
				}
				else if (hit.collider == home_button.collider) {
					loadlevel_new.level_name = "start01";
					Application.LoadLevel ("loading");
					Time.timeScale = 1;
				}
				else if (hit.collider == home2_button.collider) {
					loadlevel_new.level_name = "start01";
					Application.LoadLevel ("loading");
					Time.timeScale = 1;
				}
			}
		}
		textmesh.text = (burn_manager.killed).ToString("f0");
		textmesh2.text = (burn_manager.killed).ToString("f0");
		var hp_bar_h=Player.cha_hp/3;
		hp_bar.transform.localScale= new UnityEngine.Vector3(hp_bar_h,hp_bar.transform.localScale.y,hp_bar.transform.localScale.z);
	}
}
