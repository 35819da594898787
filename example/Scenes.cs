// Builds the four scenes and their prefabs in code and wires their fields, as the engine's scene
// files would; sprites and sounds that a scene assigns by hand are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder makes its objects and prefabs anew, so every load of a scene gets fresh ones rather
/// than the objects of an earlier visit.
/// </summary>
public static class Scenes
{
	/// <summary>Build order: 0 main menu, 1 comic, 2 combat, 3 credits.</summary>
	public static void Register()
	{
		// Host.AddScene appends, so the order of these calls gives the build indexes that
		// SceneManager.LoadScene and Host.Load use.
		Host.AddScene(Menu);
		// The comic and credits scenes hold only their manager and a hint label; with no camera
		// there, Host.Visibility returns at once.
		Host.AddScene(() => Add<ComicsSceneManager>("Comic").hintText = Label("Hint", null, "Press any key"));
		Host.AddScene(Combat);
		Host.AddScene(() => Add<CreditsSceneManager>("Credits").hintText = Label("Hint", null, "Thanks for playing! Press any key"));
	}

	/// <summary>
	/// A new GameObject puts itself among the scene roots, and setting a parent takes it out again.
	/// An object built inactive hides its children too, because activeInHierarchy checks each
	/// parent, so Host.Active and GameObject.Find skip the whole branch.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Every component gets its own object with this name, which is the name Show prints and the
	/// click and slide commands match.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

	static Text Label(string name, GameObject parent = null, string text = "")
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	static GameObject Button(string name, Action onClick, GameObject parent = null)
	{
		Button button = Add<Button>(name, parent);
		button.onClick = onClick;
		return button.gameObject;
	}

	static Slider Slider(string name, Action<float> onValueChanged)
	{
		Slider slider = Add<Slider>(name);
		slider.onValueChanged = onValueChanged;
		return slider;
	}

	/// <summary>
	/// Every clip lasts one second, so after PlayOneShot an AudioSource reports it as playing only
	/// until Host.time has moved 1 s, about 50 frames of 0.02 s.
	/// </summary>
	static List<AudioClip> Clips(params string[] names) => names.Select(n => new AudioClip(n, 1f)).ToList();

	/// <summary>
	/// Host.Visibility compares only x and y, so the z of -10 does not matter there: a sprite
	/// counts as seen while within about 9.39 in x and 5.5 in y of the camera, from
	/// orthographicSize 5 times 16/9 plus half a unit.
	/// </summary>
	static Camera Camera()
	{
		Camera camera = Add<Camera>("Main Camera");
		camera.transform.localPosition = new Vector3(0, 0, -10);
		return camera;
	}

	/// <summary>
	/// The SpriteRenderer, left without a sprite, is what makes the object take part in visibility
	/// and in the seen lines of Show.
	/// </summary>
	static GameObject Drawn(string name, GameObject parent = null)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	/// <summary>
	/// Host.Prefab takes the object out of the scene roots, so physics, Update and collisions
	/// ignore it until Instantiate copies it into the scene. The box is centred on the object, and
	/// two boxes touch while their centres are closer than half their summed sizes, so a 0.5-wide
	/// bullet and a size 1 foe collide under 0.75 apart in x.
	/// </summary>
	static GameObject Body(string name, float gravityScale, float width, float height)
	{
		GameObject go = Host.Prefab(Obj(name));
		go.AddComponent<Rigidbody2D>().gravityScale = gravityScale;
		go.AddComponent<BoxCollider2D>().size = new Vector3(width, height, 0);
		return go;
	}

	static GameObject Bullet()
	{
		GameObject bullet = Body("Bullet", 0, 0.5f, 0.2f);
		bullet.AddComponent<SpriteRenderer>();
		bullet.AddComponent<Projectiles>();
		return bullet;
	}

	static GameObject Casing()
	{
		// A casing keeps the default gravity scale 1 and has no collider, so it falls and never
		// takes part in collisions.
		GameObject casing = Host.Prefab(Drawn("Casing"));
		casing.AddComponent<Rigidbody2D>();
		casing.AddComponent<Casings>();
		return casing;
	}

	static void Menu()
	{
		Camera();
		MainMenuManager menu = Add<MainMenuManager>("Menu");
		menu.gameObject.AddComponent<MainMenuResources>();
		menu.hullrBar = Add<Image>("HullBar");
		menu.primaryWeaponBar = Add<Image>("PrimaryBar");
		menu.seccondaryWeaponBar = Add<Image>("SecondaryBar");
		menu.shieldBar = Add<Image>("ShieldBar");
		menu.money = Label("Money");
		menu.hullPrice = Label("HullCost");
		menu.primaryWeaponPrice = Label("PrimaryCost");
		menu.seccondaryWeaponPrice = Label("SecondaryCost");
		menu.shieldPrice = Label("ShieldCost");
		// Each upgrade button sends its own number, 1 to 4, to the same UpgradeMyStats method.
		menu.hullButton = Button("Hull", () => menu.UpgradeMyStats(1));
		menu.primaryWeaponButton = Button("Primary", () => menu.UpgradeMyStats(2));
		menu.seccondaryWeaponButton = Button("Secondary", () => menu.UpgradeMyStats(3));
		menu.sheildButton = Button("Shield", () => menu.UpgradeMyStats(4));
		// Start and Quit are kept in no field; the click command reaches them by name.
		Button("Start", menu.StartTheGame);
		menu.endlessButton = Button("Endless", menu.StartTheGameEndless);
		Button("Quit", menu.QuitGame);

		AudioManager audio = Add<AudioManager>("AudioManager");
		audio.musicSlider = Slider("music", audio.ChangeMusicVolume);
		audio.soundsSlider = Slider("sounds", audio.ChangeSoundsVolume);
		MainMenuMusicManager music = Add<MainMenuMusicManager>("MenuMusic");
		music.menuRepro = music.gameObject.AddComponent<AudioSource>();
		music.menuLoop = new AudioClip("menuLoop", 60f);

		// The menu ship has its own bullet and casing prefabs, separate from the ones the combat
		// scene builds.
		PlayerMenuManager ship = Drawn("Ship").AddComponent<PlayerMenuManager>();
		ship.transform.localPosition = new Vector3(-4, -1, 0);
		ship.anim = ship.gameObject.AddComponent<Animator>();
		ship.bullet = Bullet();
		ship.usedCasing = Casing();
	}

	static void Combat()
	{
		Camera camera = Camera();
		StarMovementManager stars = camera.gameObject.AddComponent<StarMovementManager>();
		stars.myCamera = camera.gameObject;
		stars.star = Drawn("Star");
		stars.star.transform.localPosition = new Vector3(0, 3, 0);

		GameObject manager = Obj("GameManager");
		ScoreManager score = manager.AddComponent<ScoreManager>();
		score.objectToShake = camera.gameObject;
		score.mainCamera = camera;
		EnemiesSpawner spawner = manager.AddComponent<EnemiesSpawner>();
		// Both foe kinds share this one enemy bullet prefab.
		GameObject enemyBullet = Body("EnemyBullet", 0, 0.3f, 0.2f);
		enemyBullet.AddComponent<SpriteRenderer>();
		enemyBullet.AddComponent<EnemyProjectiles>();
		spawner.foe = Foe("Foe", enemyBullet, 1f);
		spawner.boss = Foe("BossFoe", enemyBullet, 2f);
		IntercomManager intercom = manager.AddComponent<IntercomManager>();
		// The intercom starts inactive, and Portrait and Story under it stay hidden with it.
		intercom.theWholeCanvas = Obj("Intercom", null, false);
		intercom.portraitImage = intercom.intercom = Add<Image>("Portrait", intercom.theWholeCanvas).gameObject;
		intercom.storyText = Label("Story", intercom.theWholeCanvas);
		UIMAnager ui = manager.AddComponent<UIMAnager>();
		ui.scoreText = Label("Score");
		ui.hpBar = Add<Image>("Health");
		ui.shieldBar = Add<Image>("ShieldBar");
		ui.ammo1bar = Add<Image>("Ammo1");
		ui.MagText1 = Label("Mag1");
		ui.ammo2bar = Add<Image>("Ammo2");
		ui.MagText2 = Label("Mag2");
		// The game-over canvas starts inactive, so its Menu button is out of reach of the click
		// command until the canvas is active.
		ui.gameOverCanvas = Obj("GameOver", null, false);
		ui.gameOverText = Label("Title", ui.gameOverCanvas);
		ui.gameOverMoneyText = Label("Summary", ui.gameOverCanvas);
		Button("Menu", ui.BackToMenu, ui.gameOverCanvas);

		// ThePlayer has no body or box itself; the child Ship carries them and starts at the
		// player's position, because a child's position adds its parent's.
		GameObject player = Obj("ThePlayer");
		player.transform.localPosition = new Vector3(-6, 0, 0);
		ui.hero = player;
		PlayerController pc = player.AddComponent<PlayerController>();
		pc.gameManager = manager;
		pc.anim = player.AddComponent<Animator>();
		pc.anim2 = Add<Animator>("Flares", player);
		pc.effects = Add<ParticleSystem>("Smoke", player).gameObject;
		pc.effectsShrapnels = Obj("Shrapnel", player, false);
		pc.effectsExplosion = Obj("Explosion", player, false);
		pc.seccondFlares = Obj("Flares2", player, false);
		pc.defaultShip = new Sprite("ship");
		pc.upShip = new Sprite("shipUp");
		pc.downShip = new Sprite("shipDown");
		pc.bullet = Bullet();
		pc.usedCasing = Casing();
		GameObject ship = Drawn("Ship", player);
		pc.myRend = ship.GetComponent<SpriteRenderer>();
		// The ship's body is dynamic by default, so gravity scale 0 is what keeps it from falling.
		ship.AddComponent<Rigidbody2D>().gravityScale = 0;
		ship.AddComponent<BoxCollider2D>();
		ship.AddComponent<PlayerBeingHit>().player = player;
		PlayerShootingAudio sounds = player.AddComponent<PlayerShootingAudio>();
		sounds.playerRepro = player.AddComponent<AudioSource>();
		sounds.infoRepro = player.AddComponent<AudioSource>();
		sounds.weaponShots = Clips("gunShot1", "gunShot2");
		sounds.laserWeaponShots = Clips("laserShot1", "laserShot2");
		sounds.infos = Clips("reloadInfo");

		Explosions explosions = Add<Explosions>("ExplosionsManager");
		explosions.exploRepro = explosions.gameObject.AddComponent<AudioSource>();
		explosions.anotherExploRepro = explosions.gameObject.AddComponent<AudioSource>();
		explosions.anotherAnotherExploRepro = explosions.gameObject.AddComponent<AudioSource>();
		explosions.exploSounds = Clips("explosion1", "explosion2", "bigExplosion1", "bigExplosion2");
		MusicManager music = Add<MusicManager>("Music");
		music.repro = music.gameObject.AddComponent<AudioSource>();
		music.combatIntro = new AudioClip("combatIntro", 8f);
		music.combatLoop = new AudioClip("combatLoop", 60f);
		GameObject background = Host.Prefab(Drawn("BGObject"));
		background.AddComponent<BGOManager>();
		Add<BGObjects>("Background").bgObject = background;
	}

	/// <summary>A foe held still by its constraints until it is destroyed.</summary>
	static GameObject Foe(string name, GameObject enemyBullet, float size)
	{
		GameObject foe = Body(name, 1, size, size);
		// FreezeAll makes Physics zero both velocity parts every frame and skip turning, so
		// gravity scale 1 never moves the foe; in a collision it still counts as a dynamic body.
		foe.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
		FoeController fc = foe.AddComponent<FoeController>();
		fc.anim = foe.AddComponent<Animator>();
		fc.theSprite = fc.mySprite = Drawn("Sprite", foe);
		fc.effects = Add<ParticleSystem>("Smoke", foe).gameObject;
		fc.effects.SetActive(false);
		fc.effectsShrapnels = Obj("Shrapnel", foe, false);
		fc.effectsExplosion = Obj("Explosion", foe, false);
		fc.EnemyBullet = enemyBullet;
		return foe;
	}
}
