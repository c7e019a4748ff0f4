/*
 * Holds the road network as a list of segments, each naming the segments it leads to by their
 * index in that list. push adds segments and links each back to this collection.
 * CompleteInitialization then marks as starting segments those no other segment leads to, and for
 * each one walks forward to find where cars first appear on screen. For each dead end it walks
 * backward to find where cars leave the screen. After that, cars are routed by a random pick among
 * the leads at each segment end, and positions along a path follow the first lead at each branch.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadSegmentCollection {
    /// <summary>
    /// Set only at the end of CompleteInitialization.
    /// </summary>
    public bool initialized = false;

    /// <summary>
    /// _leadsTo values index into this list, so the order of push calls fixes the graph's meaning.
    /// </summary>
    public List<RoadSegment> segments;
    /// <summary>
    /// Filled by CompleteInitialization; empty until it runs.
    /// </summary>
    public List<RoadSegment> startingSegments;

    //assassin
    public List<int> assassin;

	// Use this for initialization
	public RoadSegmentCollection () {
        segments = new List<RoadSegment>();
        startingSegments = new List<RoadSegment>();

        //assassin
        assassin = new List<int>();
	}

    public int length() {
        return segments.Count;
    }

    /// <summary>
    /// Returns this so calls can be chained.
    /// </summary>
    public RoadSegmentCollection push(RoadSegment s) {
        segments.Add(s);
        s.roadCollection = this;
        return this;
    }

    /// <summary>
    /// A segment counts as starting when no other segment lists its index in _leadsTo; a self
    /// reference is ignored because i equals j. Example: 0 leads to 1 and 1 leads nowhere, so 0
    /// becomes a start and gets a bubble point, and 1 is a dead end and gets an exit point. A
    /// segment can be both at once. The triple loop costs segments squared times the leads per
    /// segment.
    /// </summary>
    public void CompleteInitialization()
    {
        for (int i = 0; i < segments.Count; i++)
        {
            bool isFoundInLeadsTo = false;

            for (int j = 0; j < segments.Count; j++)
            {
                if (i != j)
                {
                    for (int k = 0; k < segments[j]._leadsTo.Length; k++)
                    {
                        if (i == segments[j]._leadsTo[k])
                        {
                            isFoundInLeadsTo = true;
                        }
                    }
                }
            }

            if (! isFoundInLeadsTo)
            {
                startingSegments.Add(segments[i]);

                // Since this is the entrance, also find the exit...
                FindClosestPointOnScreen(segments[i]);
            }

            if (segments[i]._leadsTo.Length == 0)
            {
                FindClosestPointOnScreenFromEnd(segments[i]);
            }
        }

        initialized = true;

    }

    /// <summary>
    /// Walks forward from the start of segment in 0.01 steps, for at most 100 units, until a point
    /// falls inside the screen. The screen is 7.68 high, 7.68 times the landscape ratio wide,
    /// centred on the origin and inset 0.5 per side. Example: ratio 4/3 gives a width of 10.24, so
    /// the rect spans x from -4.62 to 4.62 and y from -3.34 to 3.34. The hit point, its distance,
    /// its segment and angle are stored on the starting segment.
    /// </summary>
    public void FindClosestPointOnScreen(RoadSegment segment)
    {
        float precision = 0.01f;
        float distance = 0f;
        float distanceCalibration = 0;
        bool foundIt = false;
        RoadSegment seg = segment;
        float screenInset = 0.5f;
        float ratio = AspectRatios.GetCalculatedRatio();

        // Always use the landscape ratio
        if (ratio < 1f)
            ratio = 1f / ratio;

        float screenHeight = 7.68f;
        Rect screen = new Rect(
                        -screenHeight * ratio / 2f + screenInset,
                        -screenHeight / 2f + screenInset,
                        screenHeight * ratio - 2f * screenInset,
                        screenHeight - 2f * screenInset);
        
    
        while ( distance < 100f && seg != null)
        {
            // distanceCalibration is the total distance at which the current segment began, so
            // this is the offset inside it.
            float currentDistance = distance - distanceCalibration;
            if (currentDistance > seg.Length())
            {
                // The walk continues only through a segment with exactly one lead. A branch or a
                // dead end stops it without a result.
                if (seg._leadsTo.Length == 1)
                {
                    seg = segments[seg._leadsTo[0]];
                    distanceCalibration = distance;
                    currentDistance = 0;
                }
                else
                {
                    seg = null;
                    break;
                }
            }
            Vector3 currentPos = new Vector3(seg.GetXAt(currentDistance), seg.GetYAt(currentDistance), 0);
            
            if (screen.Contains(new Vector2(currentPos.x, currentPos.y)))
            {
                segment.bubblePoint = currentPos;
                segment.bubblePointDistanceFromEntrance = distance;
                segment.bubblePointSegment = seg;
                segment.bubblePointInSegmentDistance = currentDistance;
                // The angle is turned 180 degrees from the road direction at that point.
                segment.bubbleAngle = 180f + seg.GetAngleAt(currentDistance);

                foundIt = true;
                break;
            }
            distance += precision;
        }

        // A point off to -100 on every axis marks that no on-screen point was found.
        if (! foundIt)
            segment.bubblePoint = new Vector3(-100,-100,-100);
    }


    /// <summary>
    /// Mirror of FindClosestPointOnScreen for a dead end. It walks backward from the segment's end,
    /// measuring each offset from the end of the current segment. At a segment's start it steps to
    /// the first segment in list order that leads to it. There is no inset here, so the whole
    /// screen rect counts. The hit point is stored as exitPoint and exitAngle.
    /// </summary>
    public void FindClosestPointOnScreenFromEnd(RoadSegment segment)
    {
        float precision = 0.01f;
        float distance = 0;
        float distanceCalibration = 0;
        bool foundIt = false;
        RoadSegment seg = segment;
        float screenInset = 0;
        float ratio = AspectRatios.GetCalculatedRatio();

        // Always use the landscape ratio
        if (ratio < 1f)
            ratio = 1f / ratio;

        float screenHeight = 7.68f;
        Rect screen = new Rect(
                        -screenHeight * ratio / 2f + screenInset,
                        -screenHeight / 2f + screenInset,
                        screenHeight * ratio - 2f * screenInset,
                        screenHeight - 2f * screenInset);


        while (distance < 100f && seg != null)
        {
            float currentDistance = distance - distanceCalibration;
            
            if (currentDistance > seg.Length())
            {
                RoadSegment nextSeg = GetASegmentLeadingTo(seg);
                if (nextSeg != null)
                {
                    seg = nextSeg;
                    distanceCalibration = distance;
                    currentDistance = 0;
                }
                else
                {
                    seg = null;
                    break;
                }
            }

            // This is the difference from previous
            float offset = seg.Length() - currentDistance;
            
            Vector3 currentPos = new Vector3(seg.GetXAt(offset), seg.GetYAt(offset), 0);

            if (screen.Contains(new Vector2(currentPos.x, currentPos.y)))
            {
                segment.exitPoint = currentPos;
                segment.exitAngle = 180f + seg.GetAngleAt(offset);
                foundIt = true;
                break;
            }
            distance += precision;
        }

        if (!foundIt)
            segment.exitPoint = new Vector3(-100, -100, -100);
            
    }


    /// <summary>
    /// A dead end, or a lead index outside the list, ends the car's road. Otherwise the car moves
    /// to a uniformly chosen lead.
    /// </summary>
    public void carReachedEndOfSegment(BaseVehicle car, RoadSegment segment)
    {
        // If no lead to that means this car has reached the end of road...
        if (segment._leadsTo.Length == 0)
        {
            car.ReachEndOfRoad();
            return;
        }
        // Determine next route, and set the next route for the car...
        int randomLeadTo = segment._leadsTo[(int)(Mathf.Floor(Random.Range(0, segment._leadsTo.Length)))];
        if (randomLeadTo >= 0 && randomLeadTo < segments.Count)
        {
            car.SetRoadSegment(segments[randomLeadTo]);
        }
        else
        {
            car.ReachEndOfRoad();
        }
    } 

    /// <summary>
    /// Two passes over the starting segments. The first counts those that allow the type, and the
    /// second returns the one whose rank among them equals a random index. Example: for allowed A,
    /// disallowed B and allowed C, count is 2, the index is 0 or 1, and the result is A or C. Null
    /// when none allow the type.
    /// </summary>
    public RoadSegment findRandomStartingForType(CarFlags type)
    {
        int count = 0;
        for (int i = 0; i < startingSegments.Count; ++i)
        {
            
            if (startingSegments[i].isVehicleAllowed(type))
                count += 1;
        }
        if (count == 0)
        {
            Debug.Log("no valid segment found for type: " + type);
            return null;
        }
        int indexToUse = (int)Mathf.Floor(Random.Range(0, count));
        count = 0;

        for (int i = 0; i < startingSegments.Count; ++i)
        {
            if (startingSegments[i].isVehicleAllowed(type))
            {
                if (count == indexToUse)
                    return startingSegments[i];
                count += 1;
            }

        }
    
            Debug.Log("no random segment found: " + type);
        

        return null;
    }

    public void reset() 
    {
        for (int i = 0; i < segments.Count; ++i)
            segments[i].reset();
    }

    /// <summary>
    /// Finds the index of other by reference and returns the first segment, in list order, whose
    /// _leadsTo contains it. Only one predecessor is ever returned where roads merge. Null when
    /// other isn't in the list or nothing leads to it.
    /// </summary>
    public RoadSegment GetASegmentLeadingTo(RoadSegment other)
    {
        float foundByIndex = -1;
        for (int i = 0; i < segments.Count && foundByIndex < 0; ++i)
        {
            if (segments[i] == other)
                foundByIndex = i;
        }

        if (foundByIndex < 0)
            return null;

        for (int i = 0; i < segments.Count;i ++ )
        {
            for ( int j = 0; j < segments[i]._leadsTo.Length; j ++)
            {
                if (segments[i]._leadsTo[j] == foundByIndex)
                    return segments[i];
            }
        }

        return null;
    }

    public Vector3 GetRandomPositionAlongRandomPath()
    {
        // Needs at least one starting segment, so CompleteInitialization must have run and found
        // one.
        return GetRandomPositionAlongPath(startingSegments[Random.Range(0, startingSegments.Count)]);
    }

    public Vector3 GetRandomPositionAlongPath(RoadSegment startingSegment)
    {
        // Determine the total length
        float totalLength = 0;
        RoadSegment seg = startingSegment;
        // The length follows only the first next segment at each branch and, like the searches
        // above, stops at 100 units, so a cycle in _leadsTo ends too.
        while (seg != null && totalLength < 100f)
        {
            totalLength += seg.Length();
            if (seg._leadsTo.Length > 0)
            {
                seg = segments[seg._leadsTo[0]];
            }
            else
            {
                seg = null;
            }
        }

        // Picks a point in the middle 60% of the path. Example: a total of 10 gives a distance
        // between 2 and 8.
        float randomDistance = Random.Range(totalLength * 0.2f, totalLength * 0.8f);

        return GetPositionAlongPath(startingSegment, randomDistance);
    }

    /// <summary>
    /// Follows the first lead at each segment end, subtracting each segment's length until the
    /// remaining distance falls inside one. The z of the result is the negated zorder of that
    /// segment. A distance beyond the end of the path returns Vector3.zero.
    /// </summary>
    public Vector3 GetPositionAlongPath(RoadSegment startingSegment, float distance)
    {
        float restDistance = distance;
        
        RoadSegment seg = startingSegment;
        while ( seg != null)
        {
            if (restDistance < seg.Length())
            {
                float offset = restDistance;
                return new Vector3(seg.GetXAt(offset), seg.GetYAt(offset), -seg.zorder);
            }
            restDistance -= seg.Length();
            if (seg._leadsTo.Length > 0)
            {
                seg = segments[seg._leadsTo[0]];
            }
            else
            {
                seg = null;
            }
        }
        return Vector3.zero;
    }
}
