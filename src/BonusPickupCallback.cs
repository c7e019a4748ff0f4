/// <summary>
/// Callback handed a single BonusPickup; its caller decides when it fires.
/// </summary>
public delegate void BonusPickupCallback(BonusPickup bonus);
