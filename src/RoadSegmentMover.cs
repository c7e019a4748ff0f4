/*
 * Moves an object kinematically along a chain of road segments at constant speed in FixedUpdate.
 * SetRoadSegment caches each segment's geometry: cos, sin and start for straight segments, and
 * point and angle arrays for curves. MoveShitKinetic spends each physics step in sub-steps, each
 * capped at the segment's end, so leftover time carries into the next segment. After the last
 * segment, onEndOfSegments fires and segment becomes null, which stops all movement.
 */
using UnityEngine;

public class RoadSegmentMover : MonoBehaviour
{
    public delegate void EndOfSegmentsDelegate();

    private float scalarVelocity;
    private float distanceCovered;
    public BaseSegment segment;
    public float segmentDistanceCovered;
    private bool linearSegment;
    private float linCos;
    private float linSin;
    private float linStartX;
    private float linStartY;
    private float segmentLength;
    public Vector3 temp;
    /// <summary>
    /// Point and angle arrays for curves, indexed by distance × INDEX_PER_POINTS.
    /// </summary>
    public float[] xPoints;
    public float[] yPoints;
    public float[] angles;
    public int bezNbPoints;
    public Transform myTransform;
    protected float timeSinceContact;
    private bool rotate;
	public EndOfSegmentsDelegate onEndOfSegments;

    /// <summary>
    /// SetRoadSegment runs before myTransform is set, which is fine because it uses transform
    /// directly. Init must run before FixedUpdate reads myTransform.
    /// </summary>
    public void Init(RoadSegment segment, float distanceInSegment, float speed, bool rotate)
    {
        scalarVelocity = speed;
        this.rotate = rotate;
        SetRoadSegment(segment, distanceInSegment);
        myTransform = transform;
    }
    void FixedUpdate()
    {
        if ((BaseVehicle.pausePhysics) || (segment==null)) { return; }
        MoveShitKinetic();
    }
    protected void MoveShitKinetic()
    {
        float remainingTime = Time.fixedDeltaTime;
        Vector3 position = transform.position;
        float timeInLoop;
        float distanceInLoop;
        int current100th;
        int desired100th;
        do
        {
            if ((BaseVehicle.pausePhysics) || (segment==null)) { return; }
            timeInLoop = remainingTime;
            distanceInLoop = scalarVelocity * remainingTime;
            //Cap to next segment
            if (distanceInLoop + segmentDistanceCovered > segmentLength)
            {
                timeInLoop = remainingTime * (segmentLength - segmentDistanceCovered) / distanceInLoop;
                distanceInLoop = segmentLength - segmentDistanceCovered;
            }
            if (linearSegment)
            {
                //Update everything
                segmentDistanceCovered += distanceInLoop;
                // Position on the straight line from the start point along the cached direction. Z
                // is kept, so the trigger's Z changes persist.
                position.x = segmentDistanceCovered * linCos + linStartX;
                position.y = segmentDistanceCovered * linSin + linStartY;
                position.z = myTransform.position.z;
            }
            else
            {
                // Index of the current point, clamped at 0.
                current100th = (int)Mathf.Floor(segmentDistanceCovered * BaseSegment.INDEX_PER_POINTS);
                if (current100th < 0) {
                    current100th = 0;
                }
                float desiredDistance = segmentDistanceCovered + distanceInLoop;
                if (desiredDistance > segmentLength) {
                    desiredDistance = segmentLength;
                }
                desired100th = (int)Mathf.Floor(desiredDistance * BaseSegment.INDEX_PER_POINTS);
                // Clamped to the last point so the array index stays in range.
                if (desired100th >= bezNbPoints) {
                    desired100th = bezNbPoints - 1;
                }
                //Update everything
                position.x = xPoints[desired100th];
                position.y = yPoints[desired100th];
                position.z = myTransform.position.z;
                if (rotate && angles[current100th] != angles[desired100th])
                {
                    // Don't increment quaternion angle. It never updates the mesh renderer however it gets
                    // computed. So I compute complete rotation which notifies renderer properly.
                    myTransform.rotation = Quaternion.identity;
                    myTransform.Rotate(0, 0, angles[desired100th]);
                }
                segmentDistanceCovered = desiredDistance;
            }
            // At the end of a segment, the mover moves to the next one or finishes the road.
            if (segmentDistanceCovered>=segmentLength) {
                ProcessEndOfSegment();
            }
            remainingTime -= timeInLoop;
        } while (remainingTime > 0 && segment!=null);
        // The position is written once after the loop, and not at all if physics was paused
        // mid-step. It is still written when the road ended during the loop.
        if (BaseVehicle.pausePhysics)
        {
            return;
        }
        transform.position = position;
    }

    protected void ProcessEndOfSegment()
    {
        if (segment.IsLastSegment())
        {
			// The callback runs before segment is cleared, and a null segment ends the loop above.
			if (onEndOfSegments!=null) { onEndOfSegments(); }
			segment = null;
        }
        else
        {
            SetRoadSegment(segment.GetNextSegment());
        }
    }
    /// <summary>
    /// distanceInSegment lets a mover start partway along a segment. With rotate set, the heading
    /// is reset to the segment's start angle.
    /// </summary>
    public virtual void SetRoadSegment(BaseSegment newSegment, float distanceInSegment = 0)
    {
        segment = newSegment;
        segmentDistanceCovered = distanceInSegment;
        if (rotate)
        {
            transform.rotation = Quaternion.identity;
            transform.Rotate(0, 0, segment.GetAngleAtStart());
        }
        BaseSegment.CurveType newType = newSegment.GetCurveType();
        if (newType == BaseSegment.CurveType.Linear)
        {
            linearSegment = true;
            linCos = newSegment.GetCosAt(0);
            linSin = newSegment.GetSinAt(0);
            linStartX = newSegment.GetStartX();
            linStartY = newSegment.GetStartY();
            segmentLength = newSegment.Length();
        }
        else
        {
            linearSegment = false;
            segmentLength = segment.Length();
            xPoints = segment.GetXArray();
            yPoints = segment.GetYArray();
            angles = segment.GetAngleArray();
            bezNbPoints = segment.GetNbPointsInCurve();
        }
    }
    public void ClearSegment()
    {
        // Stops movement, since FixedUpdate returns while segment is null.
        segment = null;
    }
    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "ChangeLayerSensor")
        {
            float newZ = 0;
            ChangeLayerSensorData sensorData = collider.gameObject.GetComponent<ChangeLayerSensorData>();
            newZ = sensorData.z;
            // Only Z is moved to the sensor's value; X and Y are kept.
            if (transform.position.z != newZ) transform.Translate(0, 0, newZ - transform.position.z);
        }
    }
}
