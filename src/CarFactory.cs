/*
 * Puts one pooled vehicle onto the road. It finds an open starting segment, picks CarData the
 * segment allows while avoiding the last three injected types when it can, then takes the prefab
 * from the pool and calls Init. lastInjection is set before CARS_SEEN is incremented, so that
 * stat's listeners can see which vehicle arrived.
 */
using UnityEngine;

public class CarFactory {
    private const int NB_CARS_TRACKER = 3;
	
	public static BaseVehicle lastInjection;
	
	static CarType[] lastCarsInjected = new CarType[NB_CARS_TRACKER];
    static CarFactory() {
        for (int i = 0; i < NB_CARS_TRACKER; i++) lastCarsInjected[i] = CarType.None;
    }

	public static bool injectCar(CarType requestedType, RoadSegment segment = null) {
		// retrieve continuous segment of size
		CarFlags sizeDesired = CarDataMaster.GetAllCarSizeIn(requestedType);
        int nbTries = 0;
        // With no segment given, up to 20 random segments are tried for an open entrance. A
        // segment passed in must still be open.
        if (segment == null)
		do {
			segment = LevelData.roads[GameSetup.currentLevelInt].findRandomStartingForType(sizeDesired);
			if (segment == null) break;
			nbTries++;
		} while (!(segment.IsEntranceOpen()) && (nbTries<20));
		if ((segment == null) || (nbTries>20)) { // last should never happen
			return false;
		}
		if (!(segment.IsEntranceOpen())) {
			return false;
		} // last should never happen
		
		CarData data;
		if (CarDataMaster.IsSingleType(requestedType)) {
			data = CarDataMaster.GetCarData(requestedType);
		} else {
			nbTries = 0;
			do {
				nbTries++;
				data = CarDataMaster.GetRandomCarData(requestedType);
				if (data != null) {
					if (!segment.isVehicleAllowed(data.flags)) {
				    	data = null;
				    } else if (nbTries<5) {
				        if ((lastCarsInjected[0] == data.type) || (lastCarsInjected[1] == data.type) || (lastCarsInjected[2] == data.type)) data = null;
				    }
			    }
			} while ((data == null) && (nbTries<100));
		}
		
		
	    if ((data == null)  || (nbTries>100)) {
			return false;
		}
		GameObject obj = ObjectPool.instance.GetObjectForType(data.prefabName, false);
		if (obj == null) { return false; }
		BaseVehicle vehicle = obj.GetComponent<BaseVehicle>();
		if (!vehicle.CanInject()) {
			// A vehicle that refuses injection goes straight back to the pool.
			ObjectPool.instance.PoolObject(obj);
			return false;
		}
		vehicle.Init(segment, data);
        // Shifts the history, so [A,B,C] followed by a new D becomes [D,A,B].
        for (int i = NB_CARS_TRACKER - 1; i > 0; i--) lastCarsInjected[i] = lastCarsInjected[i - 1];
        lastCarsInjected[0] = data.type;

		lastInjection = vehicle;
		
		PlayerData.i.incStat(StatType.CARS_SEEN, 1);

		return true;
	}

}
