using System;

/// <summary>
/// One bit per car type (masks combine several), so every value is a single bit up to 1 &lt;&lt; 29.
/// Names are also data: the car rows' "type" and the saved car list hold them.
/// </summary>
[Flags]
public enum CarType
{
	None = 0,
	Blue = 1 << 0,
	Moto = 1 << 1,
	Bus = 1 << 2,
	Rickshaw = 1 << 3,
	IceCream = 1 << 4,
	LawnMower = 1 << 5,
	Police = 1 << 6,
	TNT = 1 << 7,
	TimeExtension = 1 << 8,
	Wiener = 1 << 9,
	Missile = 1 << 10,
	Batmobile = 1 << 11,
	Surf = 1 << 12,
	Bank = 1 << 13,
	Bulldozer = 1 << 14,
	Tank = 1 << 15,
	Angel = 1 << 16,
	Demon = 1 << 17,
	Tram = 1 << 18,
}
