// The prefabs that a round instantiates or pools by name: vehicles, pickups and effects, and the
// map layers it loads. Sizes are in world units (100 editor pixels); lanes side by side are about
// 0.42 apart, so bodies stay narrower than that and only cars that meet touch.
using System.Collections.Generic;
using UnityEngine;

public static class Prefabs
{
	// Every prefab that the object pool hands out by name. The map layers hold nothing that the code
	// reads (no art here), so each is a blank object registered for Resources.
	public static GameObject[] Pooled()
	{
		foreach (string map in new[] { "downtown", "freeway", "interchange", "mainstreet", "newyork", "rio", "river", "roundabout", "sanfrancisco" })
			foreach (string layer in new[] { "_bottom", "_middle", "_top" })
				Host.RegisterPrefab("levels/layers/" + map + layer, Host.MakePrefab(new GameObject(map + layer)));

		var list = new List<GameObject> {
			Car<Car>("prefabCarBlue", 0.64f, 0.26f),
			Car<Car>("prefabCarMoto", 0.4f, 0.14f),
			Car<Car>("prefabCarBus", 1.1f, 0.32f),
			Car<Rickshaw>("prefabCarRickshaw", 0.5f, 0.24f),
			Car<IceCreamTruck>("prefabCarIceCream", 0.8f, 0.3f),
			Car<LawnMower>("prefabCarLawnMower", 0.4f, 0.22f),
			Car<Police>("prefabCarPolice", 0.66f, 0.26f),
			Car<TNTCar>("prefabCarTNT", 0.64f, 0.26f),
			Car<TimeDelorean>("prefabCarDelorean", 0.64f, 0.26f),
			Car<Wiener>("prefabCarWiener", 0.8f, 0.26f),
			Car<Missile>("prefabCarMissile", 1f, 0.3f),
			Car<Batmobile>("prefabCarBatmobile", 0.7f, 0.26f),
			Car<Car>("prefabCarSurf", 0.64f, 0.26f),
			Car<BankTruck>("prefabCarBank", 0.8f, 0.3f),
			Car<Bulldozer>("prefabCarBulldozer", 0.9f, 0.36f),
			Car<Tank>("prefabCarTank", 0.9f, 0.36f),
			Character<Angelmobile>("prefabCarAngel"),
			Character<Demonmobile>("prefabCarDemon"),
			Tram(),
			Build.Prefab(Sprite(Build.Obj("prefabFireball")).gameObject),
		};
		list[6].transform.Find("sprite").GetComponent<PackedSprite>().textureAnimations = new[] { new UVAnimation { name = "siren", frameCount = 2, loop = true } };
		list[14].GetComponent<Car>().controllable = false;

		GameObject coin = Build.Obj("prefabCoinPickup");
		coin.AddComponent<CoinPickup>();
		Sprite(coin);
		list.Add(Build.Prefab(coin));

		// The bonus pickup rides a road and is picked up by a touch on its own control.
		GameObject bonus = Build.Obj("prefabBonusPickup");
		bonus.AddComponent<RoadSegmentMover>();
		UIButtonBase button = bonus.AddComponent<UIButtonBase>();
		button.width = button.height = 0.6f;
		Sprite(Build.Obj("sprite", bonus));
		Sprite(Build.Obj("poof", bonus));
		bonus.AddComponent<BonusPickup>();
		list.Add(Build.Prefab(bonus));

		// The visual effects by name (VisualEffectManager's list): a sprite that expires; the +1 is
		// an NGUI sprite, the double-tap mark has its label and no-sign.
		foreach (string name in new[] { "prefabStopWatch", "prefabSkidMarks", "prefabSmoke", "prefabExpBeep", "prefabExpBrmm", "prefabExpEek",
			"prefabExpExpletives", "prefabExpExtraCar", "prefabExpRrmmm", "prefabExpThump", "prefabExpVroom", "prefabExpWham", "prefabExplosion",
			"prefabBeamUp", "prefabExpYeah", "prefabExpFab", "prefabExpRockOn", "prefabExpBrilliant", "prefabPlusOne", "prefabExpCloseCall",
			"prefabExpNearMiss", "prefabSkidMarksFlames", "prefabNoSign", "prefabDoubleTap" })
		{
			GameObject fx = Build.Obj(name);
			if (name == "prefabPlusOne") fx.AddComponent<UISprite>();
			else Sprite(fx).textureAnimations = new[] { new UVAnimation { name = "play", frameCount = 6 } };
			// The stopwatch stays until its car moves on (BaseVehicle.RestartAfterStop expires it).
			fx.AddComponent<ExpireObject>().deleteAfter = name == "prefabStopWatch" ? 10f : 2f;
			if (name == "prefabDoubleTap")
			{
				DoubleTapVisual visual = fx.AddComponent<DoubleTapVisual>();
				visual.label = Build.Add<SpriteText>("label", fx);
				visual.noSign = Build.Obj("no sign", fx);
			}
			list.Add(Build.Prefab(fx));
		}
		return list.ToArray();
	}

	static PackedSprite Sprite(GameObject go)
	{
		return go.AddComponent<PackedSprite>();
	}

	// A vehicle as BaseVehicle and Car look it up: tag "Car", a rigidbody, the sprite (with its
	// damaged skin and brake lights), the body, the front sensor, the bumper trigger ahead, the back
	// trigger that others' bumpers meet (layer AntiCollisionReceptor), the selection ring and the
	// effects.
	static GameObject Car<T>(string name, float length, float width) where T : Car
	{
		GameObject go = Vehicle<T>(name, "Car", length);
		T car = go.GetComponent<T>();
		car.canFollow = car.canBeFollowed = car.stoppable = car.canAccelerate = true;
		car.bodyScalingPerSkin = new[] { Vector3.one, Vector3.one, Vector3.one };
		Box(go, "body", 0, 0, length, width, false);
		Box(go, "frontSensor", 0.71f, 0, 0.74f, 0.87f, true).gameObject.tag = "CarFrontSensor";
		Box(go, "bumper trigger", length / 2, 0, 0.12f, width * 0.8f, true);
		Box(go, "back trigger", 0.06f - length / 2, 0, 0.12f, width * 0.8f, true).gameObject.layer = LayerMask.NameToLayer("AntiCollisionReceptor");
		Build.Obj("select", go).AddComponent<CarSelectGizmo>();
		GameObject effects = Build.Obj("effects", go);
		Sprite(Build.Obj("smoke", effects));
		Sprite(Build.Obj("fire", effects));
		return Build.Prefab(go);
	}

	// The Angel and the Devil: a car whose beam (layer "UFO Beam") takes the cars it touches; its
	// body only changes layer.
	static GameObject Character<T>(string name) where T : Car
	{
		GameObject go = Vehicle<T>(name, "Car", 0.8f);
		go.GetComponent<T>().bodyScalingPerSkin = new[] { Vector3.one, Vector3.one, Vector3.one };
		Build.Obj("body", go);
		Box(go, "beam", 0, 0, 1.2f, 0.9f, true).gameObject.layer = LayerMask.NameToLayer("UFO Beam");
		Build.Obj("select", go).AddComponent<CarSelectGizmo>();
		return Build.Prefab(go);
	}

	static GameObject Tram()
	{
		GameObject go = Vehicle<Tram>("prefabTram", "Tram", 1.6f);
		go.GetComponent<Tram>().canBeFollowed = true;
		Box(go, "body", 0, 0, 1.6f, 0.36f, false);
		return Build.Prefab(go);
	}

	static GameObject Vehicle<T>(string name, string tag, float length) where T : BaseVehicle
	{
		GameObject go = Build.Obj(name);
		go.tag = tag;
		go.AddComponent<Rigidbody>();
		go.AddComponent<T>();
		PackedSprite sprite = Sprite(Build.Obj("sprite", go));
		sprite.gameObject.AddComponent<Renderer>();
		sprite.width = length;
		sprite.textureAnimations = new[] { new UVAnimation { name = "damage", frameCount = 3 } };
		Build.Obj("lights", sprite.gameObject);
		return go;
	}

	// A box collider on a child at (x, y), a little less than a unit deep so that roads one layer
	// apart (bridges) do not meet.
	static BoxCollider Box(GameObject parent, string name, float x, float y, float length, float width, bool trigger)
	{
		BoxCollider box = Build.Obj(name, parent, x, y).AddComponent<BoxCollider>();
		box.size = new Vector3(length, width, 0.9f);
		box.isTrigger = trigger;
		return box;
	}
}
