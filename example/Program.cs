// The host's part, which the engine's editor and player do for the real game: builds the scenes
// start01, loading and test01 from code, takes touches from standard input, runs frames of 1/30 s on
// a 1280x720 screen and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Per-finger state kept between input lines and frames. fresh stays true until one frame has
	/// reported Began. up is set by an up line. last is the position seen at the previous frame and
	/// is what tells Moved from Stationary.
	/// </summary>
	class Finger
	{
		public Vector2 position, last;
		public bool fresh = true, up;
	}

	/// <summary>
	/// Keyed by the FINGER word of the input lines. An entry is dropped only after a frame has
	/// reported its Ended phase.
	/// </summary>
	static readonly Dictionary<string, Finger> fingers = new Dictionary<string, Finger>();
	/// <summary>
	/// Frames stepped since Start. Play compares it with each line's SECONDS times 30.
	/// </summary>
	public static int frame;
	public static string scene;
	/// <summary>
	/// Name of the player clip printed last. The level wrapper resets it, so the first clip of a
	/// new test01 is printed again.
	/// </summary>
	static string clip;

	public static void Main()
	{
		Start();
		Play(Console.In);
		// The default of -1 means the line is printed only when some script stored a "best" value
		// during play.
		int best = PlayerPrefs.GetInt("best", -1);
		if (best >= 0)
			Console.WriteLine("best=" + best);
	}

	// Starts in start01, with the same random draws on every run.
	public static void Start()
	{
		// Makes float.Parse of the input and the number formats in Status use '.' whatever the
		// machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Each builder is wrapped so a load records the scene name, forgets the printed clip and
		// prints "scene NAME" before building. Engine.Load empties the scene before it calls the
		// wrapper.
		foreach (var (name, build) in new (string, Action)[] { ("start01", Start01), ("loading", Loading), ("test01", Test01) })
			Application.levels[name] = () =>
			{
				scene = name;
				clip = null;
				Console.WriteLine("scene " + name);
				build();
			};
		// A fixed seed gives the same random draws on every run.
		UnityEngine.Random.seed = 1;
		frame = 0;
		fingers.Clear();
		// Builds start01 at once, before any frame has run.
		Engine.Load("start01");
	}

	// Lines in time order: SECONDS FINGER X Y (the finger touches or moves), SECONDS FINGER up, or
	// SECONDS alone (plays on to then); # starts a comment.
	public static void Play(TextReader input)
	{
		for (string line; (line = input.ReadLine()) != null;)
		{
			// Drops everything after '#', then splits on spaces, skipping empty words so that
			// repeated spaces are harmless.
			var words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			// Runs frames until frame reaches SECONDS*30, e.g. "1.5" runs until frame is 45. The
			// 0.01 keeps a product that rounds a little above a whole number from adding a frame.
			// A time at or before the current frame steps nothing.
			while (frame < float.Parse(words[0]) * 30 - 0.01f)
				Step();
			// Any three-word line marks the finger up, whatever its third word. A finger that
			// never touched throws KeyNotFoundException.
			if (words.Length == 3)
				fingers[words[1]].up = true;
			else if (words.Length == 4)
			{
				// A new finger starts with last equal to its position, so its first frame is not
				// read as a move. fresh defaults to true, so the next frame reports Began.
				var at = new Vector2(float.Parse(words[2]), float.Parse(words[3]));
				if (!fingers.TryGetValue(words[1], out var finger))
					fingers[words[1]] = finger = new Finger { last = at };
				finger.position = at;
			}
		}
	}

	static void Step()
	{
		// Touches are rebuilt before every Engine.Frame. Began wins over Ended, so a finger that
		// touches and lifts at the same time gives Began in one frame and Ended in the next.
		Input.touches = fingers.Values.Select(f => new Touch
		{
			position = f.position,
			phase = f.fresh ? TouchPhase.Began : f.up ? TouchPhase.Ended : f.position != f.last ? TouchPhase.Moved : TouchPhase.Stationary,
		}).ToArray();
		// Iterates over a copy because entries are removed inside the loop. A finger that is up
		// but still fresh stays one more frame so that its Ended can be reported.
		foreach (var (id, finger) in fingers.ToList())
		{
			if (finger.up && !finger.fresh)
				fingers.Remove(id);
			// Clearing fresh and saving last here makes the next frame compare against this
			// frame's position.
			finger.fresh = false;
			finger.last = finger.position;
		}
		Engine.Frame();
		// Counted after the frame runs, so the status at frame 30 describes the state after one
		// whole second.
		frame++;
		// Only test01 has player_model. A null clip, meaning nothing has played yet, prints
		// nothing and leaves clip unchanged.
		var playing = scene == "test01" ? Find("player_model").animation.clip?.name : null;
		if (playing != clip && playing != null)
			Console.WriteLine("player " + (clip = playing));
		// One status line per 30 frames, that is, per simulated second.
		if (frame % 30 == 0)
			Console.WriteLine(Status());
	}

	/// <summary>
	/// Returns the first object in the scene with that name, or null. Objects taken out with
	/// Engine.Remove, such as the enemy prefab, are not found.
	/// </summary>
	public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

	static string Status()
	{
		// Integer division, so t is in whole seconds.
		var line = $"t={frame / 30} scene={scene}";
		if (scene != "test01")
			return line;
		var p = Find("player").transform.position;
		// Lists the active HUD groups among gameui, pauseui and finalui, joined by '+'. It is
		// empty when none is active.
		var ui = string.Join("+", new[] { "game", "pause", "final" }.Where(n => Find(n + "ui").active));
		// enemies counts only tagged objects still in the scene, so the removed prefab is never
		// counted.
		return line + $" kills={((TextMesh)Find("kills").GetComponent(typeof(TextMesh))).text} hp_bar={Find("hp_bar").transform.localScale.x:0.##}"
			+ $" ui={ui} timescale={Time.timeScale} grenade={(Find("ex_button").active ? "ready" : "off")}"
			+ $" player=({p.x:0.0},{p.y:0.0},{p.z:0.0}) enemies={Engine.objects.Count(o => o.tag == "enemy")}";
	}

	/// <summary>
	/// The camera has identity rotation and looks along +z, so the 4x2 start box straight ahead
	/// covers the screen's centre.
	/// </summary>
	static void Start01()
	{
		MakeCamera(0, 1, -10);
		var start = Make("start", null, 0, 1, 0);
		Box<Collider>(start, V(0, 0, 0), V(4, 2, 1), true);
		Make("menu").AddComponent<startui>().start_button = start;
	}

	static void Loading() => Make("loader").AddComponent<loadlevel_new>();

	static void Test01()
	{
		// The ground box is centred at y -1 and is 2 high, so its top is at y 0.
		Box<Collider>(Make("ground", null, 0, -1, 0), V(0, 0, 0), V(400, 2, 400), false);

		var player = Make("player", tag: "Player");
		// A box 2 high centred 1 above the object puts the player's bottom at its position,
		// standing on the ground top.
		Box<CharacterController>(player, V(0, 1, 0), V(1, 2, 1), false);
		var character = player.AddComponent<PlayerCharacter>();
		character.speed = 5;
		character.hurt_sound = Sound("hurt");
		character.dead_sound = Sound("dead");
		var model = character.cha_ani = Make("player_model", player);
		var animation = model.AddComponent<Animation>();
		Clips(animation, "idle run", 1);
		// All four attack clips share one events array. do_atk is sent with 0.1 when 0.4 s of the
		// clip has passed.
		Clips(animation, "attack01 attack02 attack03 attack05", 1, Event(0.4f, "do_atk", 0.1f), Event(0.9f, "reset_do"));
		Clips(animation, "taunt", 1, Event(0.5f, "do_ex", 0.1f), Event(0.9f, "reset_do"));
		Clips(animation, "hit", 0.6f, Event(0.5f, "reset_do"));
		Clips(animation, "death", 2);
		var events = model.AddComponent<ani_event>();
		events.cha_con = character;
		// The attack trigger sits 1.5 ahead of the player along z. The explosion trigger covers
		// 12x12 around the player.
		Box<Collider>(events.cha_atk = Make("attack", player, 0, 0, 1.5f, "cha_atk"), V(0, 1, 0), V(2, 2, 2), true);
		Box<Collider>(events.cha_ex = Make("explosion", player, tag: "cha_ex"), V(0, 1, 0), V(12, 2, 12), true);
		var aim = Make("aim", player);
		Box<Collider>(aim, V(0, 1, 0), V(6, 2, 6), true);
		aim.AddComponent<atk_dir_con>().cha = player;

		var camera = MakeCamera(0, 3, -8);
		var control = camera.AddComponent<cam_con>();
		control.cam_dis = 8;
		control.cha = player;
		control.cha_con = character;
		control.atk_sound = Sound("attack");
		control.ex_sound = Sound("grenade");
		control.attack_button = Button("attack_button");
		control.ex_button = Button("ex_button");
		control.pause_button = Button("pause_button");
		camera.AddComponent<farclip_layer>().layer_dis[8] = 50;
		character.cam_con = control;

		var hud = Make("hud").AddComponent<GameHud>();
		control.ui = character.ui = hud;
		hud.Player = character;
		hud.gameui = Make("gameui", camera);
		hud.pauseui = Make("pauseui", camera);
		hud.finalui = Make("finalui", camera);
		hud.enemy_score = Text("kills", hud.gameui);
		hud.enemy2_score = Text("final_kills", hud.finalui);
		hud.hp_bar = Make("hp_bar", hud.gameui, 0, 2, 5);
		hud.retry_button = HudButton("retry", hud.finalui, -0.4f);
		hud.home_button = HudButton("home", hud.finalui, 0.4f);
		hud.retry2_button = HudButton("retry2", hud.pauseui, -0.4f);
		hud.home2_button = HudButton("home2", hud.pauseui, 0.4f);

		var enemy = Make("enemy", tag: "enemy");
		Box<CharacterController>(enemy, V(0, 1, 0), V(1, 2, 1), false);
		var enemy_control = enemy.AddComponent<enemy_con>();
		enemy_control.hurt_sound = Sound("enemy_hurt");
		enemy_control.dead_sound = Sound("enemy_dead");
		var ai = enemy.AddComponent<enemy_ai>();
		ai.max_speed = 3;
		ai.enemy_con = enemy_control;
		var enemy_model = enemy_control.cha_ani = Make("enemy_model", enemy);
		var enemy_animation = enemy_model.AddComponent<Animation>();
		Clips(enemy_animation, "idle1 idle2 walk walk4_axes", 1);
		Clips(enemy_animation, "attack1 attack2 attack3", 1, Event(0.5f, "do_atk", 0.1f), Event(0.9f, "enemy_reset_do"));
		Clips(enemy_animation, "gethit1 gethit2", 0.6f, Event(0.5f, "enemy_reset_do"));
		Clips(enemy_animation, "death1 death4", 2, Event(1.5f, "des_root"));
		var enemy_events = enemy_model.AddComponent<ani_event>();
		enemy_events.enemy_con = enemy_control;
		Box<Collider>(enemy_events.enemy_atk = Make("enemy_attack", enemy, 0, 0, 1.2f, "enemy_atk"), V(0, 1, 0), V(1, 2, 1.4f), true);
		enemy_model.AddComponent<Renderer>();
		// The enemy is built as a template and then taken out of the scene with its children. Its
		// behaviours never start, and burn_manager receives it to copy.
		enemy_model.AddComponent<eneny_change>().enemy_tex = new[] { "skin1", "skin2", "skin3" }.Select(n => new Texture2D { name = n }).ToArray();
		Engine.Remove(enemy);

		var spawner = Make("spawner").AddComponent<burn_manager>();
		spawner.max_enemy = 4;
		spawner.enemy = enemy;
		// Four spawn points, at (±15, 0, ±15).
		spawner.pos = new[] { -15, 15 }.SelectMany(x => new[] { -15, 15 }.Select(z => Make("spawn", null, x, 0, z))).ToArray();

		var overlay = Make("help");
		overlay.AddComponent<help>();
		Make("help_text", overlay);
		var water = Make("river", null, 0, -0.9f, 40);
		water.AddComponent<Renderer>();
		water.AddComponent<river>().scroll_speed = 0.25f;
		var lods = Make("lods");
		lods.AddComponent<lod_manager>().max_lod = 30;
		Make("near_mesh", Make("near", lods, 0, 0, 10));
		Make("far_mesh", Make("far", lods, 0, 0, 80));
	}

	static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

	/// <summary>
	/// Each GameObject adds itself to the current scene when constructed. The coordinates are local
	/// to the parent.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
	{
		var o = new GameObject(name) { tag = tag };
		o.transform.parent = parent?.transform;
		o.transform.localPosition = V(x, y, z);
		return o;
	}

	/// <summary>
	/// center is an offset from the object's position, and size is the full extent on each axis.
	/// </summary>
	static void Box<T>(GameObject o, Vector3 center, Vector3 size, bool trigger) where T : Collider, new()
	{
		var box = o.AddComponent<T>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
	}

	/// <summary>
	/// The MainCamera tag is what Camera.main looks for.
	/// </summary>
	static GameObject MakeCamera(float x, float y, float z)
	{
		var camera = Make("camera", null, x, y, z, "MainCamera");
		camera.AddComponent<Camera>();
		return camera;
	}

	static GameObject Button(string name)
	{
		// pixelInset stays all zero unless a script sets it, and until then HitTest is false for
		// every point.
		var button = Make(name);
		button.AddComponent<GUITexture>();
		return button;
	}

	// A button in front of the camera, at the screen's middle height, left or right of its centre.
	static GameObject HudButton(string name, GameObject group, float x)
	{
		var button = Make(name, group, x, 0, 2);
		Box<Collider>(button, V(0, 0, 0), V(0.4f, 0.4f, 0.1f), true);
		return button;
	}

	static GameObject Text(string name, GameObject group)
	{
		var text = Make(name, group, 0, 1.5f, 5);
		text.AddComponent<TextMesh>();
		return text;
	}

	/// <summary>
	/// The clip carries only a name. Playing it prints "sound NAME".
	/// </summary>
	static AudioClip Sound(string name) => new AudioClip { name = name };

	/// <summary>
	/// Names are split on single spaces. Each name gets its own clip, but all of them share the
	/// length and the events array.
	/// </summary>
	static void Clips(Animation animation, string names, float length, params AnimationEvent[] events)
	{
		foreach (var name in names.Split(' '))
			animation.AddClip(new AnimationClip { length = length, events = events }, name);
	}

	/// <summary>
	/// When a clip's time passes time, Advance sends functionName with floatParameter to every
	/// behaviour on the object.
	/// </summary>
	static AnimationEvent Event(float time, string function, float value = 0) =>
		new AnimationEvent { time = time, functionName = function, floatParameter = value };
}
