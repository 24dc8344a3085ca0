// The host's part: builds in code what the game's scene files would hold (the scene files are not
// written), with the objects named, tagged and wired as the scripts look them up. Scene 0 is the
// menu; the level scene is registered at build indices 1 to 10. Sounds, meshes and art are blank
// placeholders.
using System.Linq;
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Each builder creates a scene's objects in code and hands cross-references over directly through
/// fields. Program then finds objects by the names given here, so renaming an object here breaks
/// those lookups.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Layer 2 is Unity's built-in Ignore Raycast layer, which default raycasts skip. The player's
	/// sight, special-attack and melee triggers and the enemy's front vision box are put on it so
	/// raycasts pass through these boxes.
	/// </summary>
	const int ignoreRaycast = 2;

	/// <summary>
	/// Main calls this before Engine.Load(0). Index 0 maps to Menu, and every index from 1 to 10
	/// maps to the same Level builder, so LoadLevel(1), or any index up to 10, yields an identical
	/// level.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene(0, Menu);
		for (int i = 1; i <= 10; i++) Engine.RegisterScene(i, Level);
	}

	/// <summary>
	/// Sets the tag, parents under parent, then sets the position. With a parent the position is
	/// relative to it; otherwise it is the world position. Activity is applied last and callers add
	/// components afterwards, so with active: false those components sit on an object that starts
	/// hidden.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Returns the collider so callers can switch it off after building, as the mine's blast area
	/// and each forearm do.
	/// </summary>
	static BoxCollider Box(GameObject g, float x, float y, float z, bool trigger)
	{
		var box = g.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Tweened objects start hidden by default. EasyTween's first OpenCloseObjectAnimation on a
	/// hidden object shows it at once, and the next one hides it after its duration.
	/// </summary>
	static GameObject Tween(string name, GameObject parent, bool active = false)
	{
		var g = Obj(name, parent, active: active);
		g.AddComponent<EasyTween>();
		return g;
	}

	/// <summary>A menu item that plays its tween after a delay.</summary>
	static GameObject Item(string name, GameObject parent, float delay)
	{
		// The delay is the only setting PlayUIAnim gets here; the object itself starts hidden, as
		// every Tween does by default.
		var g = Tween(name, parent);
		g.AddComponent<PlayUIAnim>().delay = delay;
		return g;
	}

	/// <summary>
	/// Counters default to "0". Program reads the wood, stone, food and people labels back through
	/// this Text component.
	/// </summary>
	static GameObject Label(string name, GameObject parent, string text = "0")
	{
		var g = Obj(name, parent);
		g.AddComponent<Text>().text = text;
		return g;
	}

	/// <summary>
	/// interactable: false builds a locked button, as for the level buttons, first aid, mine and
	/// special attack. active: false hides the button instead.
	/// </summary>
	static GameObject ButtonObj(string name, GameObject parent, bool interactable = true, bool active = true)
	{
		var g = Obj(name, parent, active: active);
		g.AddComponent<Button>().interactable = interactable;
		return g;
	}

	/// <summary>
	/// A named clip with no sound data. AudioSource records the clip object it is handed, so the
	/// name tells played entries apart.
	/// </summary>
	static AudioClip Clip(string name) => new AudioClip { name = name };

	/// <summary>
	/// The canvas starts hidden, and Program checks for an active "Loading" object after a level
	/// button is pressed. The hint label starts empty; linear is true for the menu's copy and false
	/// for the level's.
	/// </summary>
	static GameObject LoadingCanvas(GameObject parent, bool linear)
	{
		var canvas = Obj("Loading", parent, active: false);
		var hints = Obj("hints", canvas).AddComponent<hintLoading>();
		hints.hints = new[] { "Chop trees for wood.", "Mine rocks for stone.", "Build a tent with wood and stone." };
		hints.hint_text = Label("HintText", canvas, string.Empty);
		hints.isLinear = linear;
		Obj("Spinner", canvas).AddComponent<RotateLoading>().speed = 150;
		return canvas;
	}

	static void Menu()
	{
		var canvas = Obj("Canvas");
		// Both menu panels start hidden and the splash starts shown, which is what Program's first
		// printed line checks.
		var mainMenu = Obj("MainMenu", canvas, active: false);
		var levelSelection = Obj("LevelSelection", canvas, active: false);
		// The level grid is itself a delayed item: it is the first entry of LSItems and also the
		// parent of the level buttons.
		var grid = Item("LevelGrid", levelSelection, 0.1f);

		var splash = Obj("Splash", canvas);
		var intro = splash.AddComponent<loading>();
		intro.Mainmenu = mainMenu;
		// The disclaimer is a child of the splash, so hiding the splash also makes GameObject.Find
		// miss the disclaimer.
		intro.disclaimer = Obj("Disclaimer", splash);
		intro.fadePanel = Item("SplashFade", splash, 0);

		// Program finds this object by the name "MainMenuController" and calls PlayButton and
		// LoadLevel on its component.
		var controller = Obj("MainMenuController");
		controller.AddComponent<AudioSource>();
		var menu = controller.AddComponent<MainMenuController>();
		menu.Button_Sound = Clip("ButtonSound");
		// Item delays rise 0.1, 0.2 and 0.3 s in list order; all three items are children of the
		// hidden main menu.
		menu.MMItems = new[] { Item("PlayButton", mainMenu, 0.1f), Item("SettingsButton", mainMenu, 0.2f), Item("MoreButton", mainMenu, 0.3f) };
		menu.MMPanel = mainMenu;
		menu.LSItems = new[] { grid, Item("BackButton", levelSelection, 0.2f) };
		menu.LSPanel = levelSelection;
		menu.FadePanel = Tween("MenuFade", canvas);
		// Range(1, 8) yields Level1 to Level8 under the grid, each built non-interactable.
		menu.allLevels = Enumerable.Range(1, 8).Select(i => ButtonObj("Level" + i, grid, false)).ToArray();
		menu.loading = LoadingCanvas(canvas, true);
		// NG_Splash is the same object the loading component sits on.
		menu.NG_Splash = splash;
		menu.SettingsPanel = Tween("SettingsPanel", canvas);
		// Both quality buttons are children of the settings panel, so they are hidden along with
		// it.
		menu.lowQ = ButtonObj("LowQ", menu.SettingsPanel).GetComponent<Button>();
		menu.highQ = ButtonObj("HighQ", menu.SettingsPanel).GetComponent<Button>();
	}

	/// <summary>A character with health, an agent, an AI control, an animator, a voice, a body and a radar sprite.</summary>
	static GameObject Character(string name, string tag, float x, float z, int health, bool trigger = false)
	{
		// Characters sit at the root at height 0, so x and z are world coordinates. The capsule is
		// solid unless trigger is set, which only the deer uses.
		var g = Obj(name, null, x, 0, z, tag: tag);
		g.AddComponent<HealthManager>().health = health;
		g.AddComponent<NavMeshAgent>();
		g.AddComponent<AICharacterControl>();
		g.AddComponent<Animator>();
		g.AddComponent<AudioSource>();
		g.AddComponent<CapsuleCollider>().isTrigger = trigger;
		g.AddComponent<Rigidbody>();
		// The radar sprite floats 3 units above the character.
		Obj("radarSprite", g, 0, 3, 0).AddComponent<SpriteRenderer>();
		return g;
	}

	/// <summary>A WildAnimal or EnemyAI with its forearm, which damages the player while the animal is hitting.</summary>
	static T Fighter<T>(GameObject g, GameManager gm, GameObject blood) where T : WildAnimal, new()
	{
		// T is WildAnimal for the boar and EnemyAI for the shooter and the melee enemy, so all
		// three get the same forearm setup.
		var fighter = g.AddComponent<T>();
		fighter.gameManager = gm;
		fighter.bloodParticle = blood;
		fighter.getHitAudio = new[] { Clip(g.name + "Cry") };
		// The forearm sits 0.9 ahead with a 0.8 × 1 × 0.8 trigger that is built disabled, so it
		// touches nothing until enabled. Its AnimalAttack points back at the fighter, lists only
		// the Player tag and deals 10.
		fighter.forearm = Obj("Forearm", g, 0, 0, 0.9f);
		Box(fighter.forearm, 0.8f, 1, 0.8f, true).enabled = false;
		var attack = fighter.forearm.AddComponent<AnimalAttack>();
		attack.wai = fighter;
		attack.HitObjectTags.Add("Player");
		attack.damage = 10;
		return fighter;
	}

	/// <summary>
	/// Safe points arrive as GameObjects and are stored as their transforms, in argument order.
	/// Every fleeing character gets agent speed 4.
	/// </summary>
	static T Fleeing<T>(GameObject g, GameObject blood, params GameObject[] safePoints) where T : AnimalScript, new()
	{
		var animal = g.AddComponent<T>();
		animal.safePoints = safePoints.Select(p => p.transform).ToArray();
		animal.agentSpeed = 4;
		animal.bloodParticle = blood;
		animal.getHitAudio = new[] { Clip(g.name + "Cry") };
		return animal;
	}

	/// <summary>
	/// vObjectDamage subtracts its damage, 10 by default, from any vCharacter entering the 4 × 4 ×
	/// 4 trigger. Of the objects built here only the player carries a vCharacter, through
	/// vTopDownController, so one entry drops the player from 100 to 90.
	/// </summary>
	static GameObject Explosion(string name, GameObject parent = null, bool active = true)
	{
		var g = Obj(name, parent, active: active);
		g.AddComponent<vObjectDamage>().isAirstrike = true;
		Box(g, 4, 4, 4, true);
		return g;
	}

	static void Level()
	{
		// Blood, explosion and warning are built once and passed through Engine.Prefab. The
		// returned objects are what the characters, the player and the tank receive.
		var blood = Engine.Prefab(Obj("Blood"));
		var explosion = Engine.Prefab(Explosion("Explosion"));
		var warning = Engine.Prefab(Obj("ExplosionWarning"));
		// The mine is a disabled 6 × 2 × 6 trigger around a small solid body tagged "Mine", a tag
		// the special attack zone targets. It also holds a hidden airstrike explosion child.
		var mine = Obj("Mine");
		Box(mine, 6, 2, 6, true).enabled = false;
		Box(Obj("MineBody", mine, tag: "Mine"), 0.4f, 0.2f, 0.4f, false);
		mine.AddComponent<MineExplosion>().explosion = Explosion("MineExplosion", mine, false);
		Engine.Prefab(mine);

		// This light goes to the GameManager as directional_Light.
		var light = Obj("DirectionalLight").AddComponent<Light>();
		light.shadows = LightShadows.Hard;
		// The minimap camera is a child 15 units ahead of this camera. miniCameraScript overwrites
		// only its x and z each LateUpdate, so its height stays at the 10 it inherits from the
		// parent.
		var playerCam = Obj("PlayerCamera", null, 0, 10, -8);
		playerCam.AddComponent<Camera>();
		playerCam.AddComponent<AudioListener>();
		var minimap = Obj("MinimapCamera", playerCam, 0, 0, 15);
		minimap.AddComponent<Camera>();
		// The car camera starts hidden with its own AudioListener and appears in both
		// carControllers arrays.
		var carCam = Obj("CarCamera", active: false);
		carCam.AddComponent<Camera>();
		carCam.AddComponent<AudioListener>();
		carCam.AddComponent<EVP.VehicleCameraController>();
		// UnityAdsVideo only counts and logs ShowUnityVideo calls.
		Obj("UnityAds").AddComponent<UnityAdsVideo>();
		Obj("MineSound").AddComponent<AudioSource>();
		// The three hit and fall sound sources are children of AudioManager, which both the tree
		// and the rock receive.
		var audioManager = Obj("AudioManager");
		foreach (var sound in new[] { "TreeHit", "TreeFall", "RockHit" }) Obj(sound, audioManager).AddComponent<AudioSource>();

		// The in-game UI
		var canvas = Obj("Canvas");
		// controls is a child of InGameUI and is the one object in EnterCar's enter-disable and
		// exit-enable lists. The vehicle controls sit beside it and start hidden.
		var inGame = Obj("InGameUI", canvas);
		var controls = Obj("Controls", inGame);
		var vehicleControls = Obj("VehicleControls", canvas, active: false);
		// Program finds this object by name and calls ResumeGame on its UIController.
		var uicObject = Obj("UIController");
		uicObject.AddComponent<AudioSource>();
		var uic = uicObject.AddComponent<UIController>();
		uic.controls = controls;
		uic.InGameUI = inGame;
		uic.vehicleControls = vehicleControls;
		uic.steerUI_Car = Obj("SteerUI", vehicleControls);
		uic.buttonUI_Car = Obj("ButtonUI", vehicleControls, active: false);
		uic.LevelCompletePanel = Tween("LevelCompletePanel", canvas);
		uic.LevelFailedPanel = Tween("LevelFailedPanel", canvas);
		uic.PausePanel = Tween("PausePanel", canvas);
		uic.levelTitle = Tween("LevelTitle", canvas);
		// With unscaled time, EasyTween's close waits with WaitForSecondsRealtime, so the title
		// still hides after 1 real second even if Time.timeScale is 0.
		uic.levelTitle.GetComponent<EasyTween>().SetUnscaledTimeAnimation(true);
		uic.Tutorial_Intro_Panel = Tween("TutorialIntroPanel", canvas);
		// The level end panel is a plain object with no tween.
		uic.LevelEnd_Panel = Obj("LevelEndPanel", canvas, active: false);
		uic.FadePanel = Tween("FadePanel", canvas);
		uic.woodCount_UI = Label("WoodCount", inGame);
		uic.stoneCount_UI = Label("StoneCount", inGame);
		uic.foodCount_UI = Label("FoodCount", inGame);
		uic.firstAidCount_UI = Label("FirstAidCount", inGame);
		uic.mineCount_UI = Label("MineCount", inGame);
		// The people label starts at "0 / 3"; the GameManager's levelEnemies is also 3.
		uic.people_text_UI = Label("PeopleText", inGame, "0 / 3");
		// Both health bars start hidden, each holding an Image child.
		uic.TreeHealth = Obj("TreeHealthBar", inGame, active: false);
		Obj("treeHealthSlider", uic.TreeHealth).AddComponent<Image>();
		uic.StoneHealth = Obj("StoneHealthBar", inGame, active: false);
		Obj("stoneHealthSlider", uic.StoneHealth).AddComponent<Image>();
		// The first aid and mine buttons are visible but start locked.
		uic.firstAid_UI_Btn = ButtonObj("FirstAidButton", controls, false);
		uic.mine_Button = ButtonObj("MineButton", controls, false);
		uic.EnterCarDoor_UI = Obj("EnterCarDoorButton", canvas, active: false);
		uic.EnterCarDoor_UI.AddComponent<CarDoorButton>();
		uic.ExitCarDoor_UI = Obj("ExitCarDoorButton", canvas, active: false);
		uic.ExitCarDoor_UI.AddComponent<CarDoorButton>();
		uic.buttonPress = Clip("ButtonPress");
		uic.loading = LoadingCanvas(canvas, false);
		uic.damageEffect = Tween("DamageEffect", canvas);
		uic.crouchButton = ButtonObj("CrouchButton", controls);
		uic.walkButton = ButtonObj("WalkButton", controls);
		uic.attackButton = ButtonObj("AttackButton", controls);
		uic.nextWeapon = ButtonObj("NextWeaponButton", controls);
		// The special attack button starts locked and is also the zone's Special_button. The
		// defuse button starts hidden and becomes the zone's DefuseKit_button.
		uic.SpecialAttack = ButtonObj("SpecialAttackButton", controls, false);
		var defuse = ButtonObj("DefuseButton", controls, active: false);
		// The items-required panel starts hidden with an empty label and is wired to the tent
		// site.
		var itemsRequired = Obj("ItemsRequired", canvas, active: false);
		Label("itemsRequiredText", itemsRequired, string.Empty);

		// The player
		var player = Obj("Player", tag: "Player");
		// This is the player's vCharacter. Each Update it moves the player along the Horizontal
		// and Vertical axes at runSpeed 5, or walkSpeed 2 when walking or crouching. With axis 1
		// and deltaTime 0.02 that is 0.1 units. It stays still when timeScale or currentHealth is
		// 0, movement is locked or stick input is off.
		var motor = player.AddComponent<vTopDownController>();
		var ps = player.AddComponent<PlayerScript>();
		// The Animator only stores the state name, so IsName("Free Movement") now returns true.
		player.AddComponent<Animator>().Play("Free Movement");
		player.AddComponent<AudioSource>();
		player.AddComponent<CapsuleCollider>();
		player.AddComponent<Rigidbody>();
		// A 16 × 2 × 16 trigger centred on the player; its enemyInSight component gets the
		// PlayerScript.
		var sight = Obj("SightTrigger", player);
		sight.layer = ignoreRaycast;
		Box(sight, 16, 2, 16, true);
		sight.AddComponent<enemyInSight>().playerscript = ps;
		// The special attack zone sits 1 unit ahead with a 1.6 × 2 × 1.6 trigger and targets the
		// Enemy and Mine tags.
		var zone = Obj("SpecialAttackZone", player, 0, 0, 1);
		zone.layer = ignoreRaycast;
		Box(zone, 1.6f, 2, 1.6f, true);
		ps.saz = zone.AddComponent<SpecialAttackZoneScript>();
		ps.saz.targetTags.AddRange(new[] { "Enemy", "Mine" });
		ps.saz.Special_button = uic.SpecialAttack.GetComponent<Button>();
		ps.saz.DefuseKit_button = defuse.GetComponent<Button>();
		// The special melee box sits 0.8 ahead and measures 0.6 × 1 × 0.6; its targets cover
		// enemies, NPCs, trees, rocks and animals.
		var melee = Obj("SpecialMelee", player, 0, 0, 0.8f);
		melee.layer = ignoreRaycast;
		Box(melee, 0.6f, 1, 0.6f, true);
		var meleeCheck = melee.AddComponent<PlayerAttackCheck>();
		meleeCheck.hittingObject = PlayerAttackCheck.HittingObject.specialMelee;
		meleeCheck.ps = ps;
		meleeCheck.targetTags.AddRange(new[] { "Enemy", "NPC", "Tree", "Rock", "Animal" });
		// The gun sits 0.5 up and fires from its own transform. It deals 50 and targets the Enemy,
		// NPC and Pedestrian tags.
		var gun = Obj("Gun", player, 0, 0.5f, 0);
		gun.AddComponent<AudioSource>();
		ps.player_weapon = gun.AddComponent<PlayerWeaponScript>();
		ps.player_weapon.enemyTags.AddRange(new[] { "Enemy", "NPC", "Pedestrian" });
		ps.player_weapon.damage = 50;
		ps.player_weapon.fireSound = Clip("GunShot");
		ps.player_weapon.muzzleFlash = Obj("MuzzleFlash", gun, active: false);
		ps.player_weapon.fireRaycastOrigin = gun.transform;
		// The player shares this explosion prefab with the tank.
		ps.explosionPrefab = explosion;
		ps.explosionWarning = warning;
		ps.minePrefab = mine;
		ps.Attack_Button = uic.attackButton;
		ps.SpecialAttack_Button = uic.SpecialAttack;
		ps.CrouchButton = uic.crouchButton;
		// The fire and three melee buttons start hidden inside the controls, and both weapon
		// meshes start hidden.
		ps.FireButton = ButtonObj("FireButton", controls, active: false);
		ps.MeleeButton1 = ButtonObj("MeleeButton1", controls, active: false);
		ps.MeleeButton2 = ButtonObj("MeleeButton2", controls, active: false);
		ps.MeleeButton3 = ButtonObj("MeleeButton3", controls, active: false);
		ps.GunMesh = Obj("GunMesh", player, active: false);
		ps.MeleeWeaponMesh = Obj("MeleeWeaponMesh", player, active: false);
		ps.meleeAttackAudios = new[] { Clip("MeleeShout") };
		minimap.AddComponent<miniCameraScript>().MiniMapTarget = player.transform;

		// Its label starts at "100", the text UpdateHealthNew writes for vCharacter's default
		// currentHealth of 100; Program prints this label.
		var hud = Obj("HUD", inGame).AddComponent<vHUDController>();
		hud.character = motor;
		hud.healthText = Label("HealthText", inGame, "100").GetComponent<Text>();

		// Program finds this object by name and reads the counter labels and the HUD through its
		// uicontroller and hud fields.
		var gm = Obj("GameManager").AddComponent<GameManager>();
		gm.minimapCam = minimap;
		gm.hud = hud;
		gm.player = player;
		gm.player_Cam = playerCam;
		gm.car_Cam = carCam;
		// These are the same car camera and vehicle controls that EnterCar's carControllers holds.
		gm.carControllers = new[] { carCam, vehicleControls };
		gm.uicontroller = uic;
		// Each resource requirement is 1. One tree, one rock, one tent site and one food animal
		// are built.
		gm.levelEnemies = 3;
		gm.woodRequired = 1;
		gm.stoneRequired = 1;
		gm.foodRequired = 1;
		gm.resourcesRequired = 1;
		gm.allKilledComplete = true;
		gm.directional_Light = light.gameObject;

		// Resources: a tree, a rock and a tent site
		var tree = Obj("Tree", Obj("TreeRoot", null, 20, 0, 0), tag: "Tree");
		// The tree sits at local 0 under a root at (20, 0, 0), so it stands at world x 20. It has
		// health 8, and each reward and hint array has one entry: the reward starts hidden, the
		// hint shown.
		Box(tree, 1, 2, 1, false);
		var treeHealth = tree.AddComponent<TreeHealth>();
		treeHealth.treeHealth = 8;
		treeHealth.isIncrementWood = true;
		treeHealth.audioManager = audioManager;
		treeHealth.enableObject = new[] { Obj("WoodReward", active: false) };
		treeHealth.enableAfter = new[] { TreeHealth.EnableAfter.NumberOfTreesChopped };
		treeHealth.numberOfTrees = new[] { 1 };
		treeHealth.disableobject = new[] { Obj("WoodHint") };
		treeHealth.disableAfter = new[] { TreeHealth.DisableAfter.RequiredTreesChopped };

		var rock = Obj("Rock", null, 20, 0, 6, tag: "Rock");
		// The rock stands 6 units past the tree on z, with health 10 and the same one-entry reward
		// and hint arrays.
		Box(rock, 1, 2, 1, false);
		var stone = rock.AddComponent<StoneMine>();
		stone.stoneHealth = 10;
		stone.isIncrementStone = true;
		stone.audioManager = audioManager;
		stone.enableObject = new[] { Obj("StoneReward", active: false) };
		stone.enableAfter = new[] { StoneMine.EnableAfter.NumberOfStones };
		stone.numberOfStones = new[] { 1 };
		stone.disableobject = new[] { Obj("StoneHint") };
		stone.disableAfter = new[] { StoneMine.DisableAfter.RequiredStones };

		var tentSite = Obj("TentSite", null, 20, 0, 12);
		// A 2 × 2 × 2 trigger 12 units along z from the tree, activated by the Player tag and
		// asking for 1 wood and 1 stone. The tent starts hidden; numberOfResources holds 0 and
		// numberOfResources2 holds 1.
		Box(tentSite, 2, 2, 2, true);
		var tent = tentSite.AddComponent<ResourcesCreator>();
		tent.activatorTags.Add("Player");
		tent.isTent = true;
		tent.requiredWood = 1;
		tent.requiredStones = 1;
		tent.tentObject = Obj("Tent", tentSite, active: false);
		tent.itemsRequiredUI = itemsRequired;
		tent.enableObjects = new[] { Obj("TentReward", active: false) };
		tent.enableAfter = new[] { ResourcesCreator.EnableAfter.ThisResourceCreate };
		tent.numberOfResources = new[] { 0 };
		tent.disableObjects = new[] { Obj("TentHint") };
		tent.disableAfter = new[] { ResourcesCreator.DisableAfter.NumberOfResourceCreate };
		tent.numberOfResources2 = new[] { 1 };

		// People and animals
		var captive = Fleeing<NPCScript>(Character("Captive", "NPC", 10, 30, 50), blood, Obj("CaptiveSafePoint1", null, 10, 0, 40), Obj("CaptiveSafePoint2", null, 20, 0, 30));
		// The captive has health 50, flees between two safe points and is flagged to fail the
		// level if killed.
		captive.levelFailIfKilled = true;

		var deer = Fleeing<AnimalScript>(Character("Deer", "Animal", -20, 0, 30, true), blood, Obj("DeerSafePoint1", null, -30, 0, 0), Obj("DeerSafePoint2", null, -20, 0, 10), Obj("DeerSafePoint3", null, -10, 0, 0));
		// The deer's capsule is a trigger. It lists the captive as a partner and carries a hidden
		// Meat object, a hidden food reward and a shown food hint.
		deer.isFood = true;
		deer.partners = new[] { captive.gameObject };
		deer.instantiateObject = new[] { Obj("Meat", active: false) };
		deer.instantiateAfter = new[] { AnimalScript.EnableAfter.ThisEnemyKilled };
		deer.enableObject = new[] { Obj("FoodReward", active: false) };
		deer.enableAfter = new[] { AnimalScript.EnableAfter.NumberOfEnemies };
		deer.numberOfEnemies2 = new[] { 1 };
		deer.disableobject = new[] { Obj("FoodHint") };
		deer.disableAfter = new[] { AnimalScript.DisableAfter.AllEnemiesKilledDisableAfter };

		// The boar is a plain WildAnimal with 30 health whose agent stops 1.5 units short.
		var boar = Fighter<WildAnimal>(Character("BOAR", "Animal", -20, 20, 30), gm, blood);
		boar.GetComponent<NavMeshAgent>().stoppingDistance = 1.5f;

		// The shooter's agent stops 5 units away. Its one rifle sits 0.7 ahead and deals 10; the
		// manager lists NPC as captive tag and Player as enemy tag.
		var shooterObject = Character("Shooter", "Enemy", 0, 30, 100);
		shooterObject.GetComponent<NavMeshAgent>().stoppingDistance = 5;
		var weapons = shooterObject.AddComponent<WeaponManagerScript>();
		var rifle = Obj("Rifle", shooterObject, 0, 0.5f, 0.7f);
		rifle.AddComponent<AudioSource>();
		weapons.weapons = new[] { rifle.AddComponent<WeaponScript>() };
		weapons.weapons[0].damage = 10;
		weapons.weapons[0].fireSound = Clip("RifleShot");
		weapons.weapons[0].muzzleFlash = Obj("MuzzleFlash", rifle, active: false);
		weapons.captiveTags.Add("NPC");
		weapons.enemyTags.Add("Player");
		// Fighter runs after the weapon setup, so the shooter also gets a forearm and
		// AnimalAttack.
		var shooter = Fighter<EnemyAI>(shooterObject, gm, blood);

		// The melee enemy adds a ThirdPersonCharacter and a 2 × 2 × 2 vision trigger 2 ahead. It
		// alerts its partner, the shooter, after being killed, and has one reward and one hint.
		var enemyObject = Character("Enemy", "Enemy", -20, -20, 100);
		enemyObject.AddComponent<ThirdPersonCharacter>();
		enemyObject.GetComponent<NavMeshAgent>().stoppingDistance = 1.5f;
		var vision = Obj("EnemyVisionFront", enemyObject, 0, 0, 2);
		vision.layer = ignoreRaycast;
		Box(vision, 2, 2, 2, true);
		var enemy = Fighter<EnemyAI>(enemyObject, gm, blood);
		enemy.alertPartnersAfter = WildAnimal.AlertPartnersAfter.Killed;
		enemy.partners = new[] { shooterObject };
		enemy.enableObject = new[] { Obj("EnemyReward", active: false) };
		enemy.enableAfter = new[] { WildAnimal.EnableAfter.NumberOfEnemies };
		enemy.numberOfEnemies2 = new[] { 1 };
		enemy.disableobject = new[] { Obj("EnemyHint") };
		enemy.disableAfter = new[] { WildAnimal.DisableAfter.AllEnemiesKilledDisableAfter };

		// The cousin reuses the agent and AI control that Character added. It walks two waypoints
		// once, not repeating, at speed 2, and is flagged to fail the level if killed.
		var cousinObject = Character("Cousin", "NPC", -10, -30, 50);
		var cousin = Fleeing<NPCScript>(cousinObject, blood, Obj("CousinSafePoint", null, 0, 0, -30));
		cousin.levelFailIfKilled = true;
		var cousinRoute = cousinObject.AddComponent<RunCirclesNavMesh>();
		cousinRoute.waypoint = new[] { Obj("CousinWaypoint1", null, -10, 0, -36), Obj("CousinWaypoint2", null, -10, 0, -42) };
		cousinRoute.speed = 2;
		cousinRoute.repeatWaypoints = false;
		cousinRoute.nma = cousinObject.GetComponent<NavMeshAgent>();
		cousinRoute.aicc = cousinObject.GetComponent<AICharacterControl>();
		// The zone sits exactly on the first cousin waypoint, (-10, 0, -36), and turns by 180 on y
		// with isNPCAlone set.
		var cousinZone = Obj("CousinZone", null, -10, 0, -36);
		Box(cousinZone, 2, 2, 2, true);
		var turn = cousinZone.AddComponent<Rotate_Axis>();
		turn.y = 180;
		turn.changeRotation = true;
		turn.isNPCAlone = true;

		// The tank
		var tankObject = Obj("Tank", null, 100, 0, 0, tag: "Tank");
		// A 40 × 4 × 40 trigger whose first waypoint is its own position and second is 10 further
		// on z. The target starts inactive, the self-destruction child hidden, and health is 250.
		Box(tankObject, 40, 4, 40, true);
		var tank = tankObject.AddComponent<EnemyTank>();
		tank.waypoints = new[] { Obj("TankWaypoint1", null, 100, 0, 0).transform, Obj("TankWaypoint2", null, 100, 0, 10).transform };
		tank.gm = gm;
		tank.speed = 5;
		tank.sensitivity = 1;
		tank.turnSpeed = 1;
		tank.explosionPrefab = explosion;
		tank.target = Obj("TankTarget", null, 100, 0, 0, false);
		tank.selfDestruction = Obj("SelfDestruction", tankObject, active: false);
		tank.health = 250;

		// Vehicles
		var car = Obj("Car", null, 0, 0, -20, tag: "PlayerCar");
		// The car has a kinematic rigidbody, and its door trigger, 2 units to the left, holds
		// EnterCar.
		Box(car, 2, 1.5f, 4, false);
		car.AddComponent<Rigidbody>().isKinematic = true;
		var door = Obj("doorCollider", car, -2, 0, 0);
		Box(door, 1.5f, 2, 1.5f, true);
		var enterCar = door.AddComponent<EnterCar>();
		enterCar.carControllers = new[] { carCam, vehicleControls };
		enterCar.disabledObjects_Enter = new[] { controls };
		enterCar.enabledObjects_Exit = new[] { controls };
		// CarStop links the enter-door button. The old trigger script on the same object reacts
		// only to the PlayerCar tag and lists the exit-door button to enable.
		var carStop = Obj("CarStop", null, 0, 0, -40);
		Box(carStop, 6, 2, 6, true);
		carStop.AddComponent<CarStop>().carDoorButton = uic.EnterCarDoor_UI;
		var carExit = carStop.AddComponent<TriggerActionScript_Old>();
		carExit.activatorTags.Add("PlayerCar");
		carExit.enableObjects = new[] { uic.ExitCarDoor_UI };

		// The van gets its agent and AI control here rather than from Character. It drives two
		// waypoints at speed 5, and VanEnd with DestroyObjectCollision sits on the second one.
		var van = Obj("Van", null, 30, 0, -30);
		Box(van, 2, 2, 4, false);
		van.AddComponent<Rigidbody>();
		var vanRoute = van.AddComponent<RunCirclesNavMesh>();
		vanRoute.nma = van.AddComponent<NavMeshAgent>();
		vanRoute.aicc = van.AddComponent<AICharacterControl>();
		vanRoute.waypoint = new[] { Obj("VanWaypoint1", null, 30, 0, -30), Obj("VanWaypoint2", null, 40, 0, -30) };
		vanRoute.speed = 5;
		var vanEnd = Obj("VanEnd", null, 40, 0, -30);
		Box(vanEnd, 2, 2, 2, true);
		vanEnd.AddComponent<DestroyObjectCollision>();

		// Tutorial zones
		var pointUI = Tween("TutorialPanel", canvas);
		// The panel's label starts with the first of these three texts, and the whole array also
		// goes to the trigger as PointText.
		var zoneTexts = new[] { "Walk to the tree.", "Hit it until it falls.", "Take the wood." };
		Label("PointText", pointUI, zoneTexts[0]);
		ButtonObj("Next", pointUI);
		var tutorialZone = Obj("TutorialZone", null, -40, 0, 0);
		Box(tutorialZone, 4, 2, 4, true);
		var tutorial = tutorialZone.AddComponent<TriggerActionScript>();
		tutorial.gameManager = gm;
		tutorial.PointUI = pointUI;
		tutorial.PointText = zoneTexts;
		tutorial.activatorTags.Add("Player");
		// Each action list has one entry per object, in the same order: enter enables the panel
		// and ZoneOn and disables ZoneOff. The single exit action disables ZoneOn, which is index
		// 1 of the enter list.
		tutorial.triggerEnterActionObjects = new[] { pointUI, Obj("ZoneOn", active: false), Obj("ZoneOff") };
		tutorial.trtriggerEnterActionList = new[] { TriggerActionScript.Action.Enable, TriggerActionScript.Action.Enable, TriggerActionScript.Action.Disable };
		tutorial.triggerExitActionObjects = new[] { tutorial.triggerEnterActionObjects[1] };
		tutorial.trtriggerExitActionList = new[] { TriggerActionScript.Action.Disable };
		tutorial.disableOnTriggerExit = true;

		var storyUI = Tween("StoryPanel", canvas);
		var storyTexts = new[] { "Planes are bombing the valley.", "Find shelter.", "Hide in the old barn." };
		// The story label starts empty, and AutoType gets the first story text.
		var story = Label("PointText", storyUI, string.Empty).AddComponent<AutoType>();
		story.story = storyTexts[0];
		ButtonObj("Next", storyUI);
		Obj("OK", storyUI).AddComponent<Image>();
		var shelter = Obj("AirstrikeZone", null, -40, 0, 20);
		Box(shelter, 4, 2, 4, true);
		var shelterZone = shelter.AddComponent<TriggerActionScript_Old>();
		shelterZone.PointUI = storyUI;
		shelterZone.PointText = storyTexts;
		// The shelter zone reacts to the Player tag, has stopAirstrike set, lists the story panel
		// and ShelterOn to enable and ShelterOff to disable.
		shelterZone.stopAirstrike = true;
		shelterZone.activatorTags.Add("Player");
		shelterZone.enableObjects = new[] { storyUI, Obj("ShelterOn", active: false) };
		shelterZone.disableObjects = new[] { Obj("ShelterOff") };

		// Small things
		var money = Obj("Money", null, -40, 0, -20);
		// Money holds 100 in a 1 × 1 × 1 trigger. The street light's Light starts off inside a 6 ×
		// 6 × 6 trigger, and the windmill's RotateMotor has speed 90.
		Box(money, 1, 1, 1, true);
		money.AddComponent<MoneyScript>().amount = 100;
		var streetLight = Obj("StreetLight", null, -40, 0, 40);
		streetLight.AddComponent<Light>().enabled = false;
		Box(streetLight, 6, 6, 6, true);
		streetLight.AddComponent<streetLight>();
		Obj("ScreenshotTaker").AddComponent<CaptureScreen>();
		Obj("Windmill", null, -60, 0, 0).AddComponent<RotateMotor>().speed = 90;
	}
}
