// Scene "RestArea": the store, loaded additively over the scene below. Everything hangs under the
// RestAreaManager's object, which GoBack destroys, so the scene below is left as it was.
using UnityEngine;

public static partial class Scenes
{
	static void RestArea()
	{
		GameObject root = Build.Obj("rest area");
		RestAreaManager manager = root.AddComponent<RestAreaManager>();
		UIAtlas atlas = Build.Add<UIAtlas>("store atlas");
		atlas.spriteList.Add(new UIAtlas.Sprite { name = "store-default-icon.psd" });
		Host.MakePrefab(atlas.gameObject);

		// The two views: a camera dragged over each list.
		manager.cameraVirtualStoreConsumable = Build.Add<Camera>("camera store", root);
		manager.cameraIAP = Build.Add<Camera>("camera iap", root);

		VirtualStoreBuilder store = Build.Add<VirtualStoreBuilder>("store list", root);
		store.gameObject.AddComponent<UITable>();
		store.draggableCamera = manager.cameraVirtualStoreConsumable.gameObject.AddComponent<UIDraggableCamera>();
		store.listItem = StoreRow(atlas);
		store.prefabHeader = Build.Obj("store header");
		store.prefabHeader.AddComponent<UIDragCamera>();
		Build.Label("name", store.prefabHeader);
		Host.MakePrefab(store.prefabHeader);

		IAPStoreBuilder iap = Build.Add<IAPStoreBuilder>("iap list", root);
		iap.gameObject.AddComponent<UITable>();
		iap.draggableCamera = manager.cameraIAP.gameObject.AddComponent<UIDraggableCamera>();
		iap.listItem = IAPRow(atlas);
		manager.listsToUpdate = new GameObject[] { store.gameObject, iap.gameObject };

		// The buttons; the coin store's glow is lit on entry.
		Build.Button("store-back", root, root, "OnButtonBack");
		manager.glowButtonIAP = Build.Obj("glow", Build.Button("store-iap", root, root, "OnButtonIAP"));
		manager.glowButtonIAP.active = false;
		manager.glowButtonStore = Build.Obj("glow", Build.Button("store-coins", root, root, "OnButtonVirtualStoreConsumable"));
		Build.Button("store-rate", root, root, "OnRateButton");
		Build.Button("store-video", root, root, "WatchVideo_Ask");

		Build.Dialog<DialogHelper>("rest area", root);
		Build.Dialog<DialogHelper>("give-coins", root);
	}

	// A list row with its item script: clicked and dragged over the list's camera, and named after
	// its item.
	static T Row<T>(string name) where T : Component
	{
		GameObject row = Build.Obj(name);
		T item = row.AddComponent<T>();
		row.AddComponent<UIButtonMessage>();
		row.AddComponent<UIDragCamera>();
		row.AddComponent<RowName>();
		return item;
	}

	// A coin store row: name, description, price, owned count, icon, lock, sold stamp and progress.
	static GameObject StoreRow(UIAtlas atlas)
	{
		VirtualStoreItem item = Row<VirtualStoreItem>("store row");
		GameObject row = item.gameObject;
		item.labelName = Build.Label("name", row);
		item.labelDescription = Build.Label("description", row);
		item.labelPrice = Build.Label("price", row);
		item.labelOwned = Build.Label("owned", row);
		item.image = Build.Add<UISprite>("image", row);
		item.image.atlas = atlas;
		item.coins = Build.Add<UISprite>("coins", row);
		item.progressBar = Build.Add<UISlider>("progress", row);
		item.goLock = Build.Obj("lock", row);
		item.goSoldStamp = Build.Label("sold", row, "Sold").gameObject;
		return Host.MakePrefab(row);
	}

	// An in-app purchase row: name, description, price, owned mark and icon.
	static GameObject IAPRow(UIAtlas atlas)
	{
		IAPStoreItem item = Row<IAPStoreItem>("iap row");
		GameObject row = item.gameObject;
		item.labelName = Build.Label("name", row);
		item.labelDescription = Build.Label("description", row);
		item.labelPrice = Build.Label("price", row);
		item.labelOwned = Build.Label("owned", row, "Owned").gameObject;
		item.image = Build.Add<UISprite>("image", row);
		item.image.atlas = atlas;
		return Host.MakePrefab(row);
	}
}

// Player-side: names a store row and its labels after its item once the list has made it, so
// `show` tells the rows apart and `click ID` buys one.
public class RowName : MonoBehaviour
{
	void Start()
	{
		VirtualStoreItem v = GetComponent<VirtualStoreItem>();
		name = v != null ? v.item.id : GetComponent<IAPStoreItem>().iap.id;
		foreach (UILabel l in GetComponentsInChildren<UILabel>(true)) l.name = name + " " + l.name;
	}
}
