/*
 * Builds the current level's road sensors under one container object. Each starting segment gets
 * an entrance sensor, stored in segment.roadSensor and left inactive until a car spawns. Every
 * segment gets an active sensor at its start, tagged ChangeLayerSensor and carrying its z. In
 * Crash challenges, each segment with no onward links also gets an ExitScreenSensor at its exit
 * point.
 */
using UnityEngine;


public class RoadSensorCreator:MonoBehaviour
{
	protected GameObject RoadSensorContainer;
	public GameObject sensorPrefab;
	public float offsetFromStart = 2f;
	
	public void CreateRoadSensors() {
		RoadSensorContainer = new GameObject("Road Sensors");
		int levelNumber = GameSetup.currentLevelInt;
		for(int i=0;i<LevelData.roads[levelNumber].startingSegments.Count;i++) {
			RoadSegment segment = LevelData.roads[levelNumber].startingSegments[i];
			GameObject sensor = Instantiate(sensorPrefab) as GameObject;
			// offsetFromStart is a distance along the segment. On a curve, 2 units map to sample
			// 200, or to the last sample if the curve is shorter.
			sensor.transform.position = new Vector3(segment.GetXAt(offsetFromStart),segment.GetYAt(offsetFromStart),-segment.zorder);
			sensor.transform.parent = RoadSensorContainer.transform;
			sensor.gameObject.SetActiveRecursively(false);
			sensor.layer=LayerMask.NameToLayer("RoadSensors");
			segment.roadSensor=sensor;
		}
		
		for(int i=0;i<LevelData.roads[levelNumber].segments.Count;i++) {
			RoadSegment segment =LevelData.roads[levelNumber].segments[i];
			GameObject sensor = Instantiate(sensorPrefab) as GameObject;
			sensor.transform.position = new Vector3(segment.GetXAt(0f),segment.GetYAt(0f),-segment.zorder);
			sensor.transform.parent = RoadSensorContainer.transform;
			sensor.gameObject.SetActiveRecursively(true);
			sensor.layer=LayerMask.NameToLayer("RoadSensors");
			sensor.tag = "ChangeLayerSensor";
			ChangeLayerSensorData sensorData=sensor.AddComponent<ChangeLayerSensorData>();
			// The depth -zorder matches the z used for the segment's start and end vectors.
			sensorData.z=-segment.zorder;
		}
		
		if(GameSetup.chal.type == ChallengeType.Crash) {
			for(int i=0;i<LevelData.roads[levelNumber].segments.Count;i++) {
				RoadSegment segment =LevelData.roads[levelNumber].segments[i];
				if(segment._leadsTo.Length==0) {
					GameObject sensor = Instantiate(sensorPrefab) as GameObject;					
					sensor.transform.position = new Vector3(segment.exitPoint.x,segment.exitPoint.y,-segment.zorder);
					sensor.transform.parent = RoadSensorContainer.transform;
					sensor.gameObject.SetActiveRecursively(true);
					sensor.layer=LayerMask.NameToLayer("RoadSensors");
					sensor.tag = "ExitScreenSensor";
				}
			}			
		}
	}
	
	public void DestroyRoadSensors() {
		throw new UnityException("Not implemented");
	}
}
