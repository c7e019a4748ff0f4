/*
 * Power button bound to the "power-bomb" item. Awake stores the instance in a static field so the
 * static GetPosition can report its world position, Start looks up the item and runs the shared
 * IPowerButton setup, and OnDestroy detaches the quantity listener that setup added.
 */
using UnityEngine;

public class BonusBombButton : IPowerButton {

    static BonusBombButton ins;

    void Awake()
    {
        ins = this;
    }

	// Use this for initialization
	void Start () {
        relatedItem = ItemMaster.GetItemById("power-bomb");
        Init();
	}

    public override void Init()
    {
        base.Init();
    }

    void OnDestroy()
    {
        OnDestroyInternal();
    }

    public override void OnButton()
    {

    }

    public static void OnBombPlaced(Vector3 worldPos)
    {

    }

    public override void ActivateButton()
    {
    }

    public override void DeactivateButton()
    {
       
    }

    public static Vector3 GetPosition()
    {
        return ins.gameObject.transform.position;
    }


}
