/*
 * Spawns bank trucks on a timer, and each truck drops coins as it drives. StaticGameInit loads the
 * upgrade values, whose slots are named by the index constants. It also sets a halved first timer
 * and picks a random starting segment. StaticUpdate counts that timer down and cycles through the
 * map's starting segments.
 */
using UnityEngine;

public class BankTruck : Car
{
	private const int MIN_TIMER = 0;
	private const int MAX_TIMER = 1;
	private const int DISTANCE_SLOW = 2;
	private const int DISTANCE_FAST = 3;
	private const int COINS_PER_EXPLOSION = 4;
	private const int COINS_PER_DROP = 5;
	
	protected float lastCoinDropDistance;
	private static float timer;
	
	private static float[] bankValues;
	
	private static int nextSegmentToUse;
	private static int nbStartingSegmentsInMap;
	
	public override void Init(RoadSegment segment, CarData data)
	{
		base.Init(segment, data);
		
		lastCoinDropDistance = 0f;
	}
	
	protected override void UpdateVehicle()
	{
		base.UpdateVehicle();
		
		// Above its intrinsic speed, a truck uses DISTANCE_FAST. With the defaults that distance
		// is 999 against 0.45, so a sped-up truck rarely drops coins.
		float dropDistance = (scalarVelocity > intrinsicScalarSpeed) ? (bankValues[DISTANCE_FAST]) : (bankValues[DISTANCE_SLOW]);
		if (totalDistanceCovered - lastCoinDropDistance >= dropDistance)
		{
			InGameCashManager.DropBankTruckCoin(transform.position, (int) bankValues[COINS_PER_DROP]);
			lastCoinDropDistance = totalDistanceCovered;
		}
	}
	
	public static void StaticGameInit()
	{
		bankValues = PowerData.GetOwnedPowerFromProgressionBySubId("upgrade-bank");
		if (bankValues == null)
			bankValues = new float[]{20, 20, 0.45f, 999, 15, 1, 0, 0};
		
		// The first truck comes after half a normal interval. With the defaults, Random.Range(20,
		// 20) / 2 gives 10.
		timer = Random.Range(bankValues[MIN_TIMER], bankValues[MAX_TIMER]) / 2;
		
		nbStartingSegmentsInMap = LevelData.roads[(int) GameSetup.chal.data.map].startingSegments.Count;
		nextSegmentToUse = Random.Range(0, nbStartingSegmentsInMap);
	}
	
	private static void AssignTimer()
	{
		timer = Random.Range(bankValues[MIN_TIMER], bankValues[MAX_TIMER]);
	}
	
	public static bool StaticUpdate(float dt)
	{
		timer -= dt;
		if (timer <= 0)
		{
			if (nextSegmentToUse >= nbStartingSegmentsInMap)
				nextSegmentToUse = 0;
			
			RoadSegment segment = LevelData.roads[(int) GameSetup.chal.data.map].startingSegments[nextSegmentToUse];
						
			// A segment that bars small cars is skipped. The timer stays at or below zero, so the
			// next call tries the following segment.
			if ((segment.GetAllowedSizes() & CarFlags.Small) == 0)
				nextSegmentToUse++;
			else if (!segment.IsEntranceOpen())
				timer = 0.2f;
			else
			{
				// If injection fails, nothing advances, and the same segment is retried on the
				// next call. The method returns true only when a truck was added.
				if (CarFactory.injectCar(CarType.Bank, LevelData.roads[(int) GameSetup.chal.data.map].startingSegments[nextSegmentToUse]))
				{
					nextSegmentToUse ++;
					AssignTimer();
					return true;
				}
			}
		}
		return false;
	}
	
	public static int GetCoinsPerExplosion()
	{
		return (int) bankValues[COINS_PER_EXPLOSION];
	}
}
