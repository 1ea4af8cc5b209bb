using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds what a level scene holds around the hero, by the names the level's scripts look up: the hero, the level's
/// input object, the target, the alarm door, the detective, the doors, the counters and the overlays.
/// </summary>
static class LevelHost {
	static GameObject Sprites(params string[] names) {
		GameObject last = null;
		foreach (string name in names) last = Host.Make(name).With<SpriteRenderer>();
		return last;
	}

	static GameObject Skeleton(string name, float x = 0, float y = 0, string tag = null) {
		return Host.Make(name, x, y, tag).With<SkeletonAnimation>().With<MeshRenderer>();
	}

	/// <summary>The level's objects with the hero at (x, 0), out of the start door already; returns the hero.</summary>
	public static BobScript Build(string scene, float x = 0) {
		Host.Begin(scene);
		Host.Camera();
		Host.Make("topBar").With<AudioSource>().With<SoundsCollectionsScript>();
		Host.Make("LevelObjects").With<AudioSource>().With<ScreensInput>();
		Host.Make("Cross", 0, -20).With<SpriteRenderer>().With<CrossScript>();
		Host.Make("bobInLift"); Host.Make("bobShadow");
		Host.Make("BobIcons").With<SpriteRenderer>().With<BobIconsScript>();
		Sprites("GadgetTarget1", "GadgetTarget2", "GadgetTarget3", "GadgetTarget4", "progressLine", "progressBack");
		Host.Make("levelTarget", 30, 0).With<LevelTargetScript>().GetComponent<LevelTargetScript>().progressMask = Host.Make("progressMask").transform;
		Sprites("aprogressLine", "aprogressBack");
		Host.Make("Grates");
		Host.Make("alertDoor", 40, 0).With<SpriteRenderer>().With<LevelAlertScript>();
		Sprites("adc1", "adc2", "adc3", "adc4", "dots", "alarmBar", "wdc1", "wdc2", "wdc3", "wdc4");
		Host.Make("AlarmDigits");
		Host.Make("alarmTimerBack").With<SpriteRenderer>().With<AudioSource>().With<AlarmCounterScript>().GetComponent<AlarmCounterScript>().isAlertBar = true;
		Host.Make("detectiveShadow");
		DetectiveScript detective = Skeleton("Detective", 50, 0).With<Rigidbody2D>().With<AudioSource>().With<DetectiveScript>().GetComponent<DetectiveScript>();
		detective.hideStopTime = 10;
		detective.sensor = Host.Make("detectiveSensor", 50, 0).Box(6, 1, true).With<EnemiesSensorScript>().Under(detective.gameObject).GetComponent<EnemiesSensorScript>();
		detective.warningSprite = Skeleton("detectiveWarning").GetComponent<MeshRenderer>();
		detective.alertSprite = Skeleton("detectiveAlert").GetComponent<MeshRenderer>();
		Skeleton("ShockerLine"); Host.Make("ShockerMask");
		Skeleton("RewindNoise");
		Sprites("RewindScreen");
		Host.Make("MakeScreenShot").With<ScreenCapture>();
		Sprites("gadgetSlot1", "gadgetSlot2", "gadgetSlot3", "tip1", "tip2", "tip3", "gameGadgetSlot2", "gameGadgetSlot3");
		Host.Make("GadgetSlots").With<IngameGadgetTopScript>();
		Host.Make("TimeCounter").With<Text>().With<TimeCounterScript>();
		Sprites("mdc1", "mdc2", "mdc3", "mdc4", "mdc5", "mdc6");
		Host.Make("MoneyCounter").With<MoneyCounterScript>();
		Host.Make("FlyMoneyGUI", -5, 4);
		Host.Make("wellDone").With<SpriteRenderer>().With<WellDoneScript>();
		Host.Make("TipsMachine").With<SpriteRenderer>().With<TipsMachineScript>();
		Sprites("exitTarget1", "exitTarget2", "exitTarget3", "exitTarget4");
		Host.Make("endDoor", 60, 0).With<ExitDoorScript>().GetComponent<ExitDoorScript>().doorType = "exit";
		GameObject hero = Skeleton("BobHero", x).With<Rigidbody2D>().With<AudioSource>().With<ChangeSkeletonElements>().Box(0.4f, 1);
		BobScript bob = hero.With<BobScript>().GetComponent<BobScript>();
		bob.noStartDoor = true;
		return bob;
	}

	/// <summary>The alarm door, with the stair pair alarmStair1/alarmStair2 that it opens the way to.</summary>
	public static LevelAlertScript AlarmDoor() {
		LevelAlertScript door = GameObject.Find("alertDoor").GetComponent<LevelAlertScript>();
		door.stairName = "alarmStair1";
		Host.Make("alarmStair1", 40, 0).With<StairsScript>().GetComponent<StairsScript>().exitStair = Host.Make("alarmStair2", 40, 3).transform;
		return door;
	}

	/// <summary>An enemy at (x, 0): a Spine body with a trigger box, tagged Enemies, with script T; its sensor (a trigger
	/// w wide) and each renderer or transform T leaves empty (warning, alert, sleep marks) are children.</summary>
	public static T Enemy<T>(string name, float x, float w) where T : MonoBehaviour, new() {
		GameObject go = Skeleton(name, x, 0, "Enemies").With<Rigidbody2D>().With<AudioSource>().Box(0.4f, 1, true).With<T>();
		T enemy = go.GetComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			Component part = null;
			if (f.FieldType == typeof(EnemiesSensorScript)) part = Host.Make(name + "Sensor", x).Box(w, 1, true).With<EnemiesSensorScript>().GetComponent<EnemiesSensorScript>();
			if (f.FieldType == typeof(MeshRenderer)) part = Skeleton(f.Name).GetComponent<MeshRenderer>();
			if (f.FieldType == typeof(SkeletonAnimation)) part = Skeleton(f.Name).GetComponent<SkeletonAnimation>();
			if (f.FieldType == typeof(SpriteRenderer)) part = Sprites(f.Name).GetComponent<SpriteRenderer>();
			if (f.FieldType == typeof(Transform)) part = Host.Make(f.Name).transform;
			if (part == null) continue;
			part.gameObject.Under(go);
			f.SetValue(enemy, part);
		}
		return enemy;
	}
}
