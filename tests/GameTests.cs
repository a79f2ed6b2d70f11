/*
 * Plays the game's scenes headlessly through Host by feeding it scripted touch lines and frame
 * times, then checks scene names, animation clips, UI objects, spawns and console output. Every
 * test starts again with Host.Start and shares static state such as burn_manager.killed,
 * Engine.objects and PlayerPrefs, which is why the assembly turns off parallel tests. Helpers
 * build the scripted text so each test reads as a sequence of taps, drags and target times.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the example's scenes with touches and frames, as the example does.
public class GameTests
{
	/// <summary>
	/// Captures everything the game writes to the console, so tests can assert on lines like "sound
	/// attack" and "player hit".
	/// </summary>
	readonly StringWriter output = new StringWriter();

	/// <summary>
	/// Console.SetOut is process-wide, so each new test instance points the console at its own
	/// writer and sees only its own lines.
	/// </summary>
	public GameTests() => Console.SetOut(output);

	/// <summary>
	/// Joins the lines into one newline-separated script for Host.Play; a line holding only a time
	/// plays frames up to that time, and lines with more fields are touch events at that time.
	/// </summary>
	static void Play(params string[] lines) => Host.Play(new StringReader(string.Join("\n", lines)));

	/// <summary>
	/// A down line and an "up" line with the same second field at the same time make a press and
	/// release within one moment.
	/// </summary>
	static void Tap(float seconds, float x, float y) => Play($"{seconds} 9 {x} {y}", $"{seconds} 9 up");

	/// <summary>
	/// Taps at (1200, 80), the spot every attack in these tests uses.
	/// </summary>
	static void Attack(float seconds) => Tap(seconds, 1200, 80);

	// Starts, taps start and plays into test01, to 0.5 s.
	static void Level()
	{
		Host.Start();
		Tap(0, 640, 360);
		Play("0.5");
	}

	static GameObject Find(string name) => Host.Find(name);

	static T Get<T>(string name) where T : Component => (T)Find(name).GetComponent(typeof(T));

	/// <summary>
	/// Scans all live objects for the "enemy" tag, so enemies that have died but are not yet
	/// removed still count.
	/// </summary>
	static enemy_con[] Enemies() =>
		Engine.objects.Where(o => o.tag == "enemy").Select(o => (enemy_con)o.GetComponent(typeof(enemy_con))).ToArray();

	/// <summary>
	/// Always puts y at 0, so only the ground position changes.
	/// </summary>
	static void Put(Component c, float x, float z) => c.transform.position = new Vector3(x, 0, z);

	/// <summary>
	/// Reads the name of the clip the player model is playing.
	/// </summary>
	static string Clip() => Find("player_model").animation.clip.name;

	[Fact]
	public void StartTapShowsLoadingThenLevel()
	{
		Host.Start();
		Tap(0.5f, 640, 360);
		Play("0.7");
		Assert.Equal("loading", Host.scene);
		// The level must not have loaded by 0.7 s but must have loaded by 1.2 s.
		Play("1.2");
		Assert.Equal("test01", Host.scene);
	}

	[Fact]
	public void LeftDragRunsThePlayerAndLiftingIdles()
	{
		Level();
		Play("1 1 300 300", "1.2 1 300 420", "2");
		Assert.Equal("run", Clip());
		Assert.True(Find("player").transform.position.z > 2);
		Play("2 1 up", "2.2");
		Assert.Equal("idle", Clip());
	}

	[Fact]
	public void RightDragTurnsTheCameraAroundThePlayerAndRaisesIt()
	{
		Level();
		var before = Find("camera").transform.position;
		Play("1 1 800 400", "1.2 1 950 250", "2");
		var after = Find("camera").transform.position;
		Assert.True(after.x < before.x - 1);
		Assert.True(after.y > before.y + 1);
		// The camera circles the player, so its distance stays between 7 and 9.
		Assert.InRange(Vector3.Distance(after, Find("player").transform.position), 7, 9);
	}

	[Fact]
	public void AttackTurnsToTheEnemyPlaysSoundsLaterAndHurts()
	{
		Level();
		var enemy = Enemies()[0];
		Put(enemy, 2, 0);
		Attack(1);
		Play("1.2");
		Assert.Equal("attack02", Clip());
		// The attack sound is not played at 1.2 s and is played by 1.4 s.
		Assert.DoesNotContain("sound attack", output.ToString());
		Play("1.4");
		Assert.Contains("sound attack", output.ToString());
		// The enemy sits at +x from the player, so turning to face it makes forward.x equal to 1.
		Assert.Equal(1, Find("player").transform.forward.x, 3);
		Assert.Equal(1, enemy.enemy_hp);
	}

	[Fact]
	public void GrenadeKillsEnemiesAroundAndComesBackAfterFiveSeconds()
	{
		Level();
		Play("2.5");
		var near = Enemies();
		foreach (var enemy in near)
			Put(enemy, 3, 3);
		Tap(3, 1008, 80);
		Play("3.2");
		Assert.Equal("taunt", Clip());
		Play("4");
		Assert.Equal("3", Get<TextMesh>("kills").text);
		// Action 4 is the state of a killed enemy, as the knockback test also shows.
		Assert.All(near, e => Assert.Equal(4, e.action));
		Play("7.8");
		// The grenade was thrown at 3 s, so its button is still off at 7.8 s and back on by 8.2 s.
		Assert.False(Find("ex_button").active);
		Play("8.2");
		Assert.True(Find("ex_button").active);
	}

	[Fact]
	public void PauseStopsTimeAndShowsPauseUiUntilTappedAgain()
	{
		Level();
		Tap(1, 1169, 529);
		Play("1.5");
		// Time.time taken after pausing must stay the same while frames keep coming.
		float stopped = Time.time;
		Play("2");
		Assert.Equal(stopped, Time.time);
		Assert.True(Find("pauseui").active);
		Assert.False(Find("gameui").active);
		Tap(2.5f, 1169, 529);
		Play("3");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Find("pauseui").active);
		Assert.True(Find("gameui").active);
	}

	[Fact]
	public void OneEnemyASecondSpawnsAtASpawnPoint()
	{
		Level();
		// The first enemy appears 15 units out on x, to one side or the other.
		Assert.Equal(15, Mathf.Abs(Enemies()[0].transform.position.x), 0);
		Play("1.2");
		Assert.Single(Enemies());
		Play("2");
		Assert.Equal(2, Enemies().Length);
	}

	[Fact]
	public void FarEnemyChasesThePlayer()
	{
		Level();
		var enemy = Enemies()[0];
		Put(enemy, 0, 40);
		Play("3");
		Assert.Equal(1, enemy.action);
		Assert.True(enemy.transform.position.z < 39);
	}

	[Fact]
	public void HitEnemyIsKnockedBackThenDiesCountsAndIsRemoved()
	{
		Level();
		var enemy = Enemies()[0];
		Put(enemy, 0, 2);
		Attack(1);
		Play("1.3");
		float hit = enemy.transform.position.z;
		Play("1.4");
		Assert.Equal(3, enemy.action);
		// After the first hit the enemy is in state 3 and has been pushed more than 0.2 units
		// farther away.
		Assert.True(enemy.transform.position.z > hit + 0.2f);
		Put(enemy, 0, 2);
		Attack(2);
		Play("2.4");
		Assert.Equal(4, enemy.action);
		Assert.Equal("1", Get<TextMesh>("kills").text);
		// The dead enemy is still in Engine.objects, so the counter should be one less than the
		// list.
		Assert.Equal(Enemies().Length - 1, burn_manager.cur_eneny);
		// By 4.5 s the dead enemy has been removed from the scene.
		Play("4.5");
		Assert.DoesNotContain(enemy.gameObject, Engine.objects);
	}

	// With 27 kills or more an enemy next to the player always attacks.
	static PlayerCharacter Besieged(int kills = 30)
	{
		Level();
		burn_manager.killed = kills;
		Put(Enemies()[0], 0, 1.5f);
		var player = Get<PlayerCharacter>("player");
		// Plays one frame at a time at 30 frames per second; frame 45, for example, plays to 46/30
		// ≈ 1.533 s. It gives up after 900 frames, that is 30 s.
		while (!player.dead && Host.frame < 900)
			Play($"{(Host.frame + 1) / 30f}");
		return player;
	}

	[Fact]
	public void ThreeEnemyHitsKillThePlayerSaveBestAndShowFinalUiAfterTwoSeconds()
	{
		var player = Besieged();
		Assert.Equal(3, output.ToString().Split('\n').Count(l => l == "sound hurt"));
		Assert.Contains("player hit", output.ToString());
		// The best score saved equals the kill count at death, 30.
		Assert.Equal(30, PlayerPrefs.GetInt("best", -1));
		float died = Host.frame / 30f;
		Play($"{died + 1.9f}");
		Assert.Equal("death", Clip());
		Assert.False(Find("finalui").active);
		Play($"{died + 2.1f}");
		Assert.True(Find("finalui").active);
		Assert.False(Find("gameui").active);
		Assert.False(Find("pause_button").active);
	}

	[Fact]
	public void HudFollowsKillsAndHpAndItsButtonsLoadThroughLoading()
	{
		Level();
		burn_manager.killed = 5;
		Get<PlayerCharacter>("player").cha_hp = 2;
		Play("0.6");
		Assert.Equal("5", Get<TextMesh>("kills").text);
		// Two of three hit points give a bar at two thirds of full width.
		Assert.Equal(2 / 3f, Find("hp_bar").transform.localScale.x, 3);
		Tap(1, 1169, 529);
		Tap(1.5f, 765, 360);
		Play("1.6");
		Assert.Equal("loading", Host.scene);
		Play("2.2");
		Assert.Equal("start01", Host.scene);
		Level();
		// The final UI is turned on by hand so its button at (515, 360) can be tapped.
		Find("finalui").SetActiveRecursively(true);
		Tap(1, 515, 360);
		Play("1.6");
		Assert.Equal("test01", Host.scene);
		Assert.False(Find("finalui").active);
	}

	[Fact]
	public void LodSwitchesChildrenByDistanceToTheCamera()
	{
		Level();
		Assert.False(Find("near").active);
		Assert.True(Find("near_mesh").active);
		Assert.True(Find("far").active);
		Assert.False(Find("far_mesh").active);
		Find("far").transform.position = new Vector3(0, 0, 5);
		Play("1");
		Assert.False(Find("far").active);
		Assert.True(Find("far_mesh").active);
	}

	[Fact]
	public void CameraGetsTheLayerCullDistances()
	{
		Level();
		Assert.Same(Get<farclip_layer>("camera").layer_dis, Camera.main.layerCullDistances);
	}

	[Fact]
	public void RiverTextureScrolls()
	{
		Level();
		Play("2");
		// The offset matches the time one frame before the current one, moving 0.25 per second
		// backwards and wrapped into 0 to 1; a time of 2 s would give an offset of 0.5.
		float updated = Time.time - Time.deltaTime;
		Assert.Equal(Mathf.Repeat(-updated * 0.25f, 1), Find("river").renderer.material.GetTextureOffset("_MainTex").x, 4);
	}

	[Fact]
	public void EachEnemyGetsOneOfTheTextures()
	{
		Level();
		Play("3.5");
		var skins = Enemies().Select(e => e.cha_ani.renderer.material.mainTexture.name).ToArray();
		Assert.All(skins, s => Assert.Contains(s, new[] { "skin1", "skin2", "skin3" }));
		// More than one distinct texture proves the choice varies.
		Assert.True(skins.Distinct().Count() > 1);
	}

	[Fact]
	public void HelpHidesAfterFiveSeconds()
	{
		Level();
		Play("5");
		Assert.True(Find("help").active);
		Play("5.6");
		Assert.False(Find("help").active);
		Assert.False(Find("help_text").active);
	}

	[Fact]
	public void TapsWithinAThirdOfASecondOfASwingsEndChainAndSlowerOnesRestart()
	{
		Level();
		foreach (var seconds in new[] { 1, 1.3f, 1.6f, 2.5f, 2.8f, 3.1f, 3.4f, 3.7f, 4, 4.3f })
			Attack(seconds);
		Play("4.5");
		// Only the last two characters of each "player attack" line, the attack number, are
		// compared, so taps that start no attack leave no entry.
		var attacks = output.ToString().Split('\n').Where(l => l.StartsWith("player attack"));
		Assert.Equal(new[] { "02", "01", "02", "01", "05", "02" }, attacks.Select(l => l[^2..]));
	}

	[Fact]
	public void NoSpawnAtTheCapWhichIsSixAtSevenKills()
	{
		Level();
		Play("6");
		// Four enemies by 6 s; after the kill count is set to 7, spawning stops at the cap of 6.
		Assert.Equal(4, Enemies().Length);
		burn_manager.killed = 7;
		Play("9");
		Assert.Equal(6, Get<burn_manager>("spawner").max_enemy);
		Assert.Equal(6, Enemies().Length);
	}

	[Fact]
	public void EnemyHpGrowsWithKillsAndAGrenadeTakesFive()
	{
		Level();
		burn_manager.killed = 20;
		Play("1.5");
		// The first enemy spawned before the kill count was raised; the second spawned after and
		// has 6 hit points.
		var (weak, strong) = (Enemies()[0], Enemies()[1]);
		Assert.Equal(6, strong.enemy_hp);
		Put(weak, 2, 0);
		Put(strong, -2, 0);
		Tap(1.5f, 1008, 80);
		Play("2.2");
		Assert.Equal(4, weak.action);
		// The grenade takes 5, leaving 1 hit point and knocking the enemy back rather than killing
		// it.
		Assert.Equal(1, strong.enemy_hp);
		Assert.Equal(3, strong.action);
	}

	[Fact]
	public void DeathRunsOnce()
	{
		var player = Besieged();
		// Raising the kill count after death must not save a new best or run death again.
		burn_manager.killed = 31;
		Play($"{Host.frame / 30f + 5}");
		Assert.Equal(0, player.cha_hp);
		Assert.Single(output.ToString().Split('\n'), l => l == "sound dead");
		Assert.Equal(30, PlayerPrefs.GetInt("best", -1));
		// A later game ending at 27 kills must not lower the saved best of 30.
		Besieged(27);
		Assert.Equal(30, PlayerPrefs.GetInt("best", -1));
	}

	[Fact]
	public void EnemyChoosesByDistanceAndKills()
	{
		Level();
		var enemy = Enemies()[0];
		var ai = (enemy_ai)enemy.gameObject.GetComponent(typeof(enemy_ai));
		Put(enemy, 0, 40);
		for (int i = 0; i < 10; i++)
		{
			// At 40 units the choice is always 1, the chase, in all ten calls.
			ai.ai();
			Assert.Equal(1, ai.ai_action);
		}
		burn_manager.killed = 30;
		Put(enemy, 0, 10);
		ai.ai();
		Assert.Equal(1, ai.ai_action);
		Put(enemy, 1, 0);
		ai.ai();
		// Next to the player with 30 kills the enemy attacks and faces -x, toward the player.
		Assert.Equal(2, ai.ai_action);
		Assert.Equal(2, enemy.action);
		Assert.Equal(-1, enemy.transform.forward.x, 3);
	}

	[Fact]
	public void GrenadeButtonStaysOffWhilePaused()
	{
		Level();
		Tap(1, 1169, 529);
		Play("2");
		Assert.False(Find("ex_button").active);
		Tap(2, 1169, 529);
		Play("2.2");
		Assert.True(Find("ex_button").active);
		Tap(3, 1008, 80);
		Tap(3.5f, 1169, 529);
		Tap(4, 1169, 529);
		// The half second spent paused pushes the grenade's return from 8 s to between 8.2 s and
		// 8.7 s.
		Play("8.2");
		Assert.False(Find("ex_button").active);
		Play("8.7");
		Assert.True(Find("ex_button").active);
	}

	[Fact]
	public void FlippedLodSwapsNearAndFarStates()
	{
		Level();
		// Setting flip_high_low swaps which of the near and far pairs is on.
		Get<lod_manager>("lods").flip_high_low = true;
		Play("1");
		Assert.True(Find("near").active);
		Assert.False(Find("near_mesh").active);
		Assert.False(Find("far").active);
		Assert.True(Find("far_mesh").active);
	}
}
