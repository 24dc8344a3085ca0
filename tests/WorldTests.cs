/*
 * Tests for in-level behaviour: entering and leaving the car, the van, NPC routes, tutorial and
 * story zones, street light, screenshots, thunder, loading hints and the minimap. Each test starts
 * the scene with Game.Play or Game.Load, places objects with Game.Move, advances with Game.Run,
 * and then asserts on the GM fields, the UI objects and the components it finds by name. The
 * private Door and EnterCar helpers share one car-entry sequence between the driving test and the
 * minimap test.
 */
using System.IO;
using System.Linq;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests
{
	/// <summary>
	/// Looked up again on every access, so it always reads the CarDoorButton on EnterCarDoor_UI as
	/// it is at that moment.
	/// </summary>
	static CarDoorButton Door => Game.UI.EnterCarDoor_UI.GetComponent<CarDoorButton>();

	/// <summary>
	/// Repeats the entry steps of J26: the player stands at (-2, -20), where that test sees the
	/// enter button, then waits the same 0.8 that J26 waits before it checks that the player is
	/// inside.
	/// </summary>
	static void EnterCar()
	{
		Game.Move(Game.Player, -2, -20);
		Door.enterexit(true);
		Game.Run(0.8f);
	}

	[Fact]
	public void J26_Drive_enter_and_leave_a_car()
	{
		Game.Play();
		var car = Game.Find("Car");
		Game.Move(Game.Player, -2, -20);
		Assert.True(Game.Shown("EnterCarDoorButton"));
		Assert.Same(car.transform.Find("doorCollider").gameObject, Door.currentCar);
		// FadePanel is expected at once, but the switch to the car is only checked after the 0.8
		// run.
		Door.enterexit(true);
		Assert.True(Game.Shown("FadePanel"));
		Game.Run(0.8f);
		var gm = Game.GM;
		Assert.False(gm.player.activeSelf);
		Assert.Same(Door.currentCar.transform, gm.player.transform.parent);
		Assert.False(gm.player_Cam.GetComponent<Camera>().enabled || gm.player_Cam.GetComponent<AudioListener>().enabled);
		Assert.True(Game.Shown("CarCamera") && Game.Shown("VehicleControls"));
		Assert.Same(car.transform, gm.car_Cam.GetComponent<EVP.VehicleCameraController>().target);
		Assert.Same(car.transform, gm.minimapCam.transform.parent);
		Assert.False(car.GetComponent<Rigidbody>().isKinematic);
		Assert.False(Game.Shown("Controls"));

		Assert.False(Game.Shown("ExitCarDoorButton"));
		// The exit button depends on where the car is: it is shown at z -40 and hidden at z -60.
		// The car is moved back to -40 before exiting.
		Game.Move(car, 0, -40);
		Assert.True(Game.Shown("ExitCarDoorButton"));
		Game.Move(car, 0, -60);
		Assert.False(Game.Shown("ExitCarDoorButton"));
		Game.Move(car, 0, -40);
		Game.UI.ExitCarDoor_UI.GetComponent<CarDoorButton>().enterexit(false);
		Game.Run(0.8f);
		Assert.True(gm.player.activeSelf);
		Assert.Null(gm.player.transform.parent);
		// With the car at (0, -40), the player is expected at (-2, -40), two units to the car's
		// left on x.
		Assert.Equal(-2, gm.player.transform.position.x, 3);
		Assert.Equal(-40, gm.player.transform.position.z, 3);
		Assert.True(gm.player_Cam.GetComponent<Camera>().enabled && gm.player_Cam.GetComponent<AudioListener>().enabled);
		Assert.Same(gm.player_Cam.transform, gm.minimapCam.transform.parent);
		Assert.False(Game.Shown("CarCamera") || Game.Shown("VehicleControls"));
		Assert.True(car.GetComponent<Rigidbody>().isKinematic);
		Assert.True(Game.Shown("Controls"));
	}

	[Fact]
	public void J26_Car_stop_drive_input_and_the_van_removed_once()
	{
		Game.Play();
		var car = Game.Find("Car");
		Game.Move(car, 0, -40);
		Assert.True(Game.Shown("EnterCarDoorButton"));
		Game.Move(car, 0, -60);
		Assert.False(Game.Shown("EnterCarDoorButton"));

		Game.UI.ChangeDriveInput();
		Assert.False(Game.UI.steerUI_Car.activeSelf);
		Assert.True(Game.UI.buttonUI_Car.activeSelf);
		Game.UI.ChangeDriveInput();
		Assert.True(Game.UI.steerUI_Car.activeSelf);
		Assert.False(Game.UI.buttonUI_Car.activeSelf);

		// The collider is fetched before the van disappears. Running 1.5 then 0.5 (2.0 in total)
		// shows the van being removed and VanEnd disabled afterwards.
		var vanEnd = Game.Get<Collider>("VanEnd");
		Game.Run(1.5f);
		Assert.True(Game.Shown("Van"));
		Game.Run(0.5f);
		Assert.False(Game.Shown("Van"));
		Assert.False(vanEnd.enabled);
	}

	[Fact]
	public void J27_NPC_routes_one_way_looping_and_stopping()
	{
		Game.Play();
		var cousin = Game.Find("Cousin");
		var route = cousin.GetComponent<RunCirclesNavMesh>();
		Game.Run(3);
		// After 3 the cousin faces yaw 180, is kinematic, and may be killed without failing the
		// level. After 6 the route is switched off and the AI target is cleared.
		Assert.Equal(180, cousin.transform.localEulerAngles.y, 1);
		Assert.True(cousin.GetComponent<Rigidbody>().isKinematic);
		Assert.False(cousin.GetComponent<NPCScript>().levelFailIfKilled);
		Assert.True(route.enabled);
		Game.Run(3);
		Assert.False(route.enabled);
		Assert.Null(cousin.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>().target);
		cousin.GetComponent<NPCScript>().GetHit(100);
		Game.Run(1.1f);
		// Zero toggles of LevelFailedPanel agrees with levelFailIfKilled being false above.
		Assert.Equal(0, Game.Toggles(Game.UI.LevelFailedPanel));

		Game.Play();
		// VanEnd is disabled before time runs, so the van keeps following its route instead of
		// being removed as in the previous test.
		Game.Get<Collider>("VanEnd").enabled = false;
		var van = Game.Get<RunCirclesNavMesh>("Van");
		Game.Run(1.9f);
		// The waypoint index is 1 at 1.9 and 0 at 2.1, so the route wraps back to its first point.
		// At 3.1 the van's x lies between 30 and 39.
		Assert.Equal(1, van.currentWaypoint);
		Game.Run(0.2f);
		Assert.Equal(0, van.currentWaypoint);
		Game.Run(1);
		Assert.InRange(van.transform.position.x, 30, 39);

		Game.Play();
		route = Game.Get<RunCirclesNavMesh>("Cousin");
		// The stop is set up before any time passes. The route stays enabled at 2.4 and is off by
		// 2.6, with the AI target left on waypoint[1].
		route.isStop(true);
		route.SetStopPoint(1);
		Game.Run(2.4f);
		Assert.True(route.enabled);
		Game.Run(0.2f);
		Assert.False(route.enabled);
		Assert.Equal(0, route.currentWaypoint);
		Assert.Same(route.waypoint[1].transform, route.aicc.target);
		Game.Run(3);
		Assert.Equal(-41, route.transform.position.z, 0);
	}

	[Fact]
	public void J28_Tutorial_zone_switches_its_lists_and_pages_its_texts()
	{
		Game.Play();
		Game.Move(Game.Player, -40, 0);
		var zone = Game.Get<TriggerActionScript>("TutorialZone");
		Assert.True(Game.Shown("TutorialPanel") && Game.Shown("ZoneOn"));
		Assert.False(Game.Shown("ZoneOff"));
		// The tutorial panel pauses through Game.Motor.timeScale.
		Assert.Equal(0, Game.Motor.timeScale);
		// Each call shows the next page. The first call shows PointText[1]. The second shows
		// PointText[2] and hides Next, so index 2 is the last page this zone shows here.
		zone.UpdatePointText();
		Assert.Equal(zone.PointText[1], Game.Text(zone.PointUI.transform.Find("PointText").gameObject));
		Assert.True(Game.Shown("Next"));
		zone.UpdatePointText();
		Assert.Equal(zone.PointText[2], Game.Text(zone.PointUI.transform.Find("PointText").gameObject));
		Assert.False(zone.PointUI.transform.Find("Next").gameObject.activeSelf);
		Game.Move(Game.Player, 0, 0);
		Assert.False(Game.Shown("ZoneOn"));
		Assert.False(Game.Shown("TutorialZone"));
	}

	[Fact]
	public void J28_Old_tutorial_zone_types_its_story_in_real_time()
	{
		Game.Play();
		Game.Move(Game.Player, -40, 20);
		var zone = Game.Get<TriggerActionScript_Old>("AirstrikeZone");
		var panel = zone.PointUI.transform;
		Assert.True(Game.Shown("StoryPanel") && Game.Shown("ShelterOn"));
		Assert.False(Game.Shown("ShelterOff"));
		Assert.True(Game.Player.GetComponent<vTopDownController>().LockMovement);
		// The global scale is set to zero, yet the text still advances, which matches the
		// real-time typing the test name describes.
		Time.timeScale = 0;
		Game.Run(0.5f);
		string typed = Game.Text(panel.Find("PointText").gameObject);
		// The typed part must be non-empty and shorter than the full text. xUnit's
		// StartsWith(expected, actual) then checks that PointText[0] begins with it.
		Assert.InRange(typed.Length, 1, zone.PointText[0].Length - 1);
		Assert.StartsWith(typed, zone.PointText[0]);
		Assert.False(panel.Find("Next").GetComponent<Button>().interactable);
		Assert.False(panel.Find("OK").GetComponent<Image>().enabled);
		Game.Run(1.5f);
		Assert.Equal(zone.PointText[0], Game.Text(panel.Find("PointText").gameObject));
		Assert.True(panel.Find("Next").GetComponent<Button>().interactable);
		Assert.True(panel.Find("OK").GetComponent<Image>().enabled);
		zone.UpdatePointText();
		zone.UpdatePointText();
		Game.Run(2);
		Assert.Equal(zone.PointText[2], Game.Text(panel.Find("PointText").gameObject));
		Assert.False(panel.Find("Next").gameObject.activeSelf);

		// Time.timeScale is Unity's global static, so it is restored here. The exit move and any
		// later test would otherwise run with it at zero.
		Time.timeScale = 1;
		Game.Move(Game.Player, 0, 0);
		Assert.False(Game.Shown("StoryPanel") || Game.Shown("ShelterOn"));
		Assert.True(Game.Shown("ShelterOff"));
	}

	[Fact]
	public void J29_Money_street_light_and_screenshots()
	{
		Game.Play();
		Game.Move(Game.Player, -40, -20);
		Assert.False(Game.Shown("Money"));
		Assert.True(Game.Player.GetComponent<AudioSource>().isPlaying);
		var light = Game.Get<Light>("StreetLight");
		Game.Move(Game.Player, -40, 40);
		Assert.True(light.enabled);
		Game.Move(Game.Player, 0, 0);
		Assert.False(light.enabled);

		// Deleting first ensures that File.Exists reports files written by this run.
		File.Delete("Screenshot1.png");
		Engine.PressKey(KeyCode.K);
		Game.Run(0.02f);
		Engine.PressKey(KeyCode.K);
		Game.Run(0.04f);
		Assert.True(File.Exists("Screenshot1.png") && File.Exists("Screenshot2.png"));
		// Two K presses are expected to write Screenshot1 and Screenshot2 and leave the stored
		// counter at 3.
		Assert.Equal(3, PlayerPrefs.GetInt("Screenshot"));
		File.Delete("Screenshot1.png");
		File.Delete("Screenshot2.png");
	}

	[Fact]
	public void J29_Thunder_flashes_every_5_3_s_of_real_time()
	{
		Game.Load(1);
		RenderSettings.ambientLight = Color.grey;
		Game.GM.StartCoroutine("Thunder");
		// Cumulative times: grey at 4.98, white at 5.04, grey at 5.14, white at 5.24, grey at
		// 5.34, and white again at 10.34.
		Game.Run(4.98f);
		Assert.Equal(Color.grey, RenderSettings.ambientLight);
		Game.Run(0.06f);
		Assert.Equal(Color.white, RenderSettings.ambientLight);
		Game.Run(0.1f);
		Assert.Equal(Color.grey, RenderSettings.ambientLight);
		Game.Run(0.1f);
		Assert.Equal(Color.white, RenderSettings.ambientLight);
		Game.Run(0.1f);
		Assert.Equal(Color.grey, RenderSettings.ambientLight);
		Game.Run(5);
		Assert.Equal(Color.white, RenderSettings.ambientLight);
	}

	[Fact]
	public void J29_Hints_change_every_3_s_and_loading_and_motor_turn()
	{
		Game.Load(0);
		var menuHints = Game.Get<MainMenuController>("MainMenuController").loading.transform.Find("hints").GetComponent<hintLoading>();
		var text = menuHints.hint_text.GetComponent<Text>();
		menuHints.transform.parent.gameObject.SetActive(true);
		menuHints.StartCoroutine("ShowHints");
		// Four runs of 3 each record the hint text. The expected order hints[1], hints[2],
		// hints[2], hints[0] includes one repeat.
		var shown = Enumerable.Range(0, 4).Select(_ => { Game.Run(3); return text.text; }).ToArray();
		Assert.Equal(new[] { menuHints.hints[1], menuHints.hints[2], menuHints.hints[2], menuHints.hints[0] }, shown);
		var spinner = Game.Get<RotateLoading>("Spinner");
		Assert.InRange(spinner.transform.localEulerAngles.z, 1, 359);

		Game.Play();
		var levelHints = Game.UI.loading.transform.Find("hints").GetComponent<hintLoading>();
		Game.UI.loading.SetActive(true);
		levelHints.StartCoroutine("ShowHints");
		Game.Run(3.1f);
		Assert.Contains(levelHints.hint_text.GetComponent<Text>().text, levelHints.hints);
		var windmill = Game.Find("Windmill").transform;
		float yaw = windmill.localEulerAngles.y;
		Game.Run(0.5f);
		// A 0.5 run adds 45 degrees of yaw, wrapped by % 360. For example, 340 becomes 385 % 360 =
		// 25.
		Assert.Equal((yaw + 45) % 360, windmill.localEulerAngles.y, 1);
	}

	[Fact]
	public void J30_Minimap_follows_the_player_on_foot_and_the_car_while_driving()
	{
		Game.Play();
		Game.Move(Game.Player, 5, 7);
		// On foot the minimap camera's x and z match the player at (5, 7). After EnterCar they
		// match the car at (12, -30).
		var minimap = Game.GM.minimapCam.transform.position;
		Assert.Equal(5, minimap.x, 3);
		Assert.Equal(7, minimap.z, 3);
		EnterCar();
		Game.Move(Game.Find("Car"), 12, -30);
		minimap = Game.GM.minimapCam.transform.position;
		Assert.Equal(12, minimap.x, 3);
		Assert.Equal(-30, minimap.z, 3);
	}
}
