using System.Collections.Generic;

/// <summary>
/// The values of every upgrade level ("power"), by item id, and the factors of the four boosts.
/// An upgrade line is the items subId + "-1", "-2", ...; the highest owned level gives the values.
/// Each row has eight values; callers that find none owned use their own defaults.
/// </summary>
public static class PowerData
{
	static Dictionary<string, float[]> powers;

	/// <summary>
	/// The values are bundled here and not saved, so forceUpdate has nothing to reload.
	/// </summary>
	public static void Init(bool forceUpdate)
	{
		powers = new Dictionary<string, float[]>();

		// gizmo scale, bonus target discount
		powers.Add("upgrade-angel-1", new float[] {1.2f, 1, 0, 0, 0, 0, 0, 0});
		powers.Add("upgrade-angel-2", new float[] {1.4f, 2, 0, 0, 0, 0, 0, 0});
		powers.Add("upgrade-angel-3", new float[] {1.6f, 3, 0, 0, 0, 0, 0, 0});
		powers.Add("upgrade-devil-1", new float[] {1.2f, 1, 0, 0, 0, 0, 0, 0});
		powers.Add("upgrade-devil-2", new float[] {1.4f, 2, 0, 0, 0, 0, 0, 0});
		powers.Add("upgrade-devil-3", new float[] {1.6f, 3, 0, 0, 0, 0, 0, 0});
		// min timer, max timer, slow drop distance, fast drop distance, coins per explosion, coins per drop
		powers.Add("upgrade-bank-1", new float[] {16, 18, 0.4f, 999, 20, 1, 0, 0});
		powers.Add("upgrade-bank-2", new float[] {13, 16, 0.35f, 2, 25, 1, 0, 0});
		powers.Add("upgrade-bank-3", new float[] {10, 14, 0.3f, 1, 30, 2, 0, 0});
		// stop time, injection timer
		powers.Add("upgrade-police-1", new float[] {1.5f, 18, 0, 0, 0, 0, 0, 0});
		powers.Add("upgrade-police-2", new float[] {2, 16, 0, 0, 0, 0, 0, 0});
		powers.Add("upgrade-police-3", new float[] {2.5f, 14, 0, 0, 0, 0, 0, 0});
		// blast multiplier, injection timer
		powers.Add("upgrade-tnt-1", new float[] {1.2f, 27, 0, 0, 0, 0, 0, 0});
		powers.Add("upgrade-tnt-2", new float[] {1.4f, 24, 0, 0, 0, 0, 0, 0});
		powers.Add("upgrade-tnt-3", new float[] {1.6f, 20, 0, 0, 0, 0, 0, 0});
		// injection timer
		powers.Add("delorean-1", new float[] {60, 0, 0, 0, 0, 0, 0, 0});
		powers.Add("delorean-2", new float[] {50, 0, 0, 0, 0, 0, 0, 0});
		powers.Add("delorean-3", new float[] {40, 0, 0, 0, 0, 0, 0, 0});

		// Boosts: explosion radius, car scale, target speed and game timer multipliers.
		powers.Add(ItemMaster.BOOST_EXPLOSIVES, new float[] {1.5f, 0, 0, 0, 0, 0, 0, 0});
		powers.Add(ItemMaster.BOOST_SAVE, new float[] {0.8f, 0, 0, 0, 0, 0, 0, 0});
		powers.Add(ItemMaster.BOOST_SLOW_TARGET, new float[] {0.5f, 0, 0, 0, 0, 0, 0, 0});
		powers.Add(ItemMaster.BOOST_TIMER, new float[] {1.5f, 0, 0, 0, 0, 0, 0, 0});
	}

	/// <summary>
	/// The values of the highest owned level of the line, or null when no level is owned.
	/// </summary>
	public static float[] GetOwnedPowerFromProgressionBySubId(string subId)
	{
		Item item = ItemMaster.GetLastOwnedItemInProgression(subId);
		if (item == null || !powers.ContainsKey(item.id))
			return null;
		return powers[item.id];
	}

	public static float boostExplosive
	{
		get { return powers[ItemMaster.BOOST_EXPLOSIVES][0]; }
	}

	public static float boostSave
	{
		get { return powers[ItemMaster.BOOST_SAVE][0]; }
	}

	public static float boostSlowTarget
	{
		get { return powers[ItemMaster.BOOST_SLOW_TARGET][0]; }
	}

	public static float boostTimer
	{
		get { return powers[ItemMaster.BOOST_TIMER][0]; }
	}
}
