/*
 * Counts trams on the road: Init increments, BeingDeleted decrements, and StaticInit resets the
 * count to zero.
 */
using UnityEngine;

public class Tram : BaseVehicle {

    public static int onTheRoad;

    public override void Init(RoadSegment segment, CarData data)
    {
        base.Init(segment, data);
        onTheRoad++;
    }
    public override void BeingDeleted()
    {
        base.BeingDeleted();
        onTheRoad--;
    }
    public static void StaticInit()
    {
        onTheRoad = 0;
    }
}
