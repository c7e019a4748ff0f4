/*
 * Holds static per-level tables and builds each level's road network on demand. init takes a Level
 * and returns at once when that level's slot in the shared roads array already holds a collection
 * reporting initialized. Otherwise it creates a fresh RoadSegmentCollection and pushes the level's
 * straight and Bezier segments, converted against the 1024 by 768 frame. It then fills per-segment
 * crossing lists, flags and the assassin list, and calls CompleteInitialization. The static
 * constructor only sizes roads, so each slot stays null until its level is first built.
 */
using UnityEngine;

/// <summary>
/// Cette classe contient les spécifications des niveaux du jeu
/// </summary>
public class LevelData
{
    /// <summary>
    /// Nine matches the count of Level values and the length of every per-level array in this
    /// class, and the static constructor sizes roads with it. A level added to the enum needs an
    /// entry in each array as well, or indexing that array with the new value throws.
    /// </summary>
    public static readonly int NB_LEVELS = 9;
    /// <summary>
    /// Display strings in enum order, so LevelNames[(int)Level.NewYork] is "New York". Position,
    /// not text, ties a name to its level.
    /// </summary>
    public static readonly string[] LevelNames = { "Downtown", "Freeway", "Interchange", "Main Street", "New York", "Rio", "River", "Roundabout", "San Francisco" };
    /// <summary>
    /// A second table in the same enum order. Its strings differ from LevelNames in spaces and
    /// letter case, for example "Mainstreet" here against "Main Street" at index 3. Nothing in this
    /// class checks these literals, so their spelling must be kept exactly by hand.
    /// </summary>
    public static readonly string[] LevelNamesUnity = { "Downtowm", "Freeway", "Interchange", "Mainstreet", "NewYork", "Rio", "River", "Roundabout", "Sanfrancisco" };
    /// <summary>
    /// Explicit values 0 to 8 in the same order as the name tables. init casts a value to int to
    /// index roads and the count tables, so the values must stay contiguous from 0 and below
    /// NB_LEVELS.
    /// </summary>
    public enum Level
    {
        Downtown = 0,
        Freeway = 1,
        Interchange = 2,
        Mainstreet = 3,
        NewYork = 4,
        Rio = 5,
        River = 6,
        Roundabout = 7,
        SanFrancisco = 8
    };
    /// <summary>
    /// One collection per level, indexed by (int)Level. A slot stays null until init builds that
    /// level; once built, it is the same object for every reader of this static field.
    /// </summary>
    public static RoadSegmentCollection[] roads;
    /// <summary>
    /// Per-level counts read by enum value: Level.Mainstreet (3) gives 3 and Level.NewYork (4)
    /// gives 2. The array is public, static and not readonly, so any code can change an entry for
    /// every later reader.
    /// </summary>
    public static int[] initialCarsTarget = { 3, 4, 5, 3, 2, 3, 2, 2, 3 };
    /// <summary>
    /// Parallel to initialCarsTarget. In each of the nine positions the maximum is at least the
    /// initial value; for example Freeway goes from 4 to 12 and River from 2 to 5.
    /// </summary>
    public static int[] maximumCarsTarget = { 7, 12, 8, 8, 6, 7, 5, 6, 6 };
    /// <summary>
    /// Every level currently has 20. It is indexed the same way as the two arrays above.
    /// </summary>
    public static int[] carsToCrash = { 20, 20, 20, 20, 20, 20, 20, 20, 20 };

    // Le niveau est défini selon ces dimensions
    protected static int worldWidth = 1024;
    /// <summary>
    /// Le niveau est défini selon ces dimensions
    /// </summary>
    protected static int worldHeight = 768;

    /// <summary>
    /// Allocates nine null slots. C# runs this once, before the first use of any static member, so
    /// init always finds the array but sees null for levels not yet built.
    /// </summary>
    static LevelData()
    {
        roads = new RoadSegmentCollection[NB_LEVELS];
    }
    /// <summary>
    /// Builds one level's road network into roads[(int)l] instead of returning it. A Level value
    /// outside 0 to 8 throws IndexOutOfRangeException on the first array access. Every segments[i]
    /// index used in a case must be below the number of segments pushed in that case.
    /// </summary>
    public static void init(Level l)
    {
        // The null test comes first, so the && short-circuits before initialized is read on a
        // missing collection. A slot whose collection has initialized false does not return here;
        // the switch then replaces it with a brand-new collection.
        if (roads[(int)l] != null && roads[(int)l].initialized)
        {
            return;
        }
        // Each of the nine enum values has a case and there is no default, so for any defined
        // value the slot is non-null by the time CompleteInitialization is called.
        switch(l)
        {
            // Eight straight segments form a grid spanning the frame. Verticals sit at x 458 and
            // 501, running downward, and at x 543 and 585, running upward. Horizontals sit at y
            // 312 and 354, running rightward, and at y 225 and 269, running leftward. No segment
            // lists a successor.
            case Level.Downtown:
                // Segments take indices in push order from 0. Every later segments[i] and every
                // successor index relies on this, so reordering pushes changes what those numbers
                // name.
                roads[(int)l] = new RoadSegmentCollection();
                // Argument order as used throughout: frame width and height, start x and y, end x
                // and y, two zeros, an int array of successor segments, three ints and two bools.
                // Here the middle of the three ints is 6 for segments 0 and 4, 10 for segments 2
                // and 7, and 0 for the rest; all other levels pass 0 there.
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 458, -70, 458, 647, 0, 0, new int[] { }, 10, 6, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, -71, 312, 1098, 312, 0, 0, new int[] { }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 1107, 225, -73, 225, 0, 0, new int[] { }, 10, 10, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 543, 646, 543, -65, 0, 0, new int[] { }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 585, 645, 585, -65, 0, 0, new int[] { }, 10, 6, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 501, -67, 501, 641, 0, 0, new int[] { }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 1100, 269, -69, 269, 0, 0, new int[] { }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, -71, 354, 1098, 354, 0, 0, new int[] { }, 10, 10, 3, true, false));
                // The verticals 0, 3, 4 and 5 each get 1, 2, 6 and 7, and the horizontals 1, 2, 6
                // and 7 each get 0, 3, 4 and 5. In this level these equal the indices of the
                // segments each one geometrically crosses. Other levels break that match, so
                // crossing numbers are not segment indices in general.
                roads[(int)l].segments[0].crossing.Add(1);
                roads[(int)l].segments[0].crossing.Add(2);
                roads[(int)l].segments[0].crossing.Add(6);
                roads[(int)l].segments[0].crossing.Add(7);
                roads[(int)l].segments[1].crossing.Add(0);
                roads[(int)l].segments[1].crossing.Add(3);
                roads[(int)l].segments[1].crossing.Add(4);
                roads[(int)l].segments[1].crossing.Add(5);
                roads[(int)l].segments[2].crossing.Add(0);
                roads[(int)l].segments[2].crossing.Add(3);
                roads[(int)l].segments[2].crossing.Add(4);
                roads[(int)l].segments[2].crossing.Add(5);
                roads[(int)l].segments[3].crossing.Add(1);
                roads[(int)l].segments[3].crossing.Add(2);
                roads[(int)l].segments[3].crossing.Add(6);
                roads[(int)l].segments[3].crossing.Add(7);
                roads[(int)l].segments[4].crossing.Add(1);
                roads[(int)l].segments[4].crossing.Add(2);
                roads[(int)l].segments[4].crossing.Add(6);
                roads[(int)l].segments[4].crossing.Add(7);
                roads[(int)l].segments[5].crossing.Add(1);
                roads[(int)l].segments[5].crossing.Add(2);
                roads[(int)l].segments[5].crossing.Add(6);
                roads[(int)l].segments[5].crossing.Add(7);
                roads[(int)l].segments[6].crossing.Add(0);
                roads[(int)l].segments[6].crossing.Add(3);
                roads[(int)l].segments[6].crossing.Add(4);
                roads[(int)l].segments[6].crossing.Add(5);
                roads[(int)l].segments[7].crossing.Add(0);
                roads[(int)l].segments[7].crossing.Add(3);
                roads[(int)l].segments[7].crossing.Add(4);
                roads[(int)l].segments[7].crossing.Add(5);
                // All eight numbers used in the crossing lists are added. In every level, the
                // numbers added to assassin are drawn from that level's crossing lists.
                roads[(int)l].assassin.Add(0);
                roads[(int)l].assassin.Add(1);
                roads[(int)l].assassin.Add(2);
                roads[(int)l].assassin.Add(3);
                roads[(int)l].assassin.Add(4);
                roads[(int)l].assassin.Add(5);
                roads[(int)l].assassin.Add(6);
                roads[(int)l].assassin.Add(7);
                break;
            // Eighteen segments mix straight pieces with three-point curves, joined into chains at
            // shared endpoints, for example 2 → 15 → 14 → 4 → 13 → 1 and 3 → 16 → 17 → 4. Segment
            // 4 is thus entered from both 14 and 17, segments 5 and 7 both lead into 8, and
            // segments 6 and 12 both lead into 9.
            case Level.Freeway:
                roads[(int)l] = new RoadSegmentCollection();
                // The array {1} names segment 1, which starts at (947, 363), this segment's end
                // point. Listed indices name segments whose start equals the listing segment's
                // end, and an empty array marks a segment with no continuation.
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, -56, 362, 947, 363, 0, 0, new int[] { 1 }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 947, 363, 1111, 362, 0, 0, new int[] { }, 10, 0, 3, true, false));
                // Curve form: the same arguments as the straight form, but three points (six
                // numbers) take the place of two. As the successor links show, the curve starts at
                // its first point and ends at its third, here (273, 482), where segment 15 begins.
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 230, 630, 225, 527, 273, 482, 0, 0, new int[] { 15 }, 10, 0, 1, false, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 52, -85, 307, 255, 0, 0, new int[] { 16 }, 14, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 528, 441, 651, 442, 691, 413, 0, 0, new int[] { 13 }, 12, 0, 3, true, true));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, -60, 314, 785, 314, 0, 0, new int[] { 8 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, -82, 68, 623, 272, 834, 269, 0, 0, new int[] { 9 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, -77, 121, 544, 304, 785, 314, 0, 0, new int[] { 8 }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 785, 314, 1104, 314, 0, 0, new int[] { }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 834, 269, 1108, 269, 0, 0, new int[] { }, 10, 0, 3, true, false));
                // Segments 11 → 10 → 12 → 9 form another chain. It enters from segment 11's start
                // at (190, 630), and segments 12 and 6 meet at (834, 269) before segment 9.
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 190, 141, 192, -10, 562, 195, 0, 0, new int[] { 12 }, 12, 0, 3, false, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 190, 630, 190, 141, 0, 0, new int[] { 10 }, 12, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 562, 195, 704, 270, 834, 269, 0, 0, new int[] { 9 }, 11, 0, 3, true, true));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 691, 413, 767, 358, 947, 363, 0, 0, new int[] { 1 }, 11, 0, 3, true, true));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 378, 443, 434, 437, 528, 441, 0, 0, new int[] { 4 }, 12, 0, 3, true, true));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 273, 482, 307, 449, 378, 443, 0, 0, new int[] { 14 }, 11, 0, 3, false, true));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 307, 255, 350, 314, 423, 379, 0, 0, new int[] { 17 }, 13, 0, 3, true, true));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 423, 379, 488, 440, 528, 441, 0, 0, new int[] { 4 }, 13, 0, 3, true, false));
                // Numbers 0 to 6 are spread over seven segments. They are not segment indices
                // here: segment 6 lists 6 and segment 5 lists 5. The number 2 is shared by
                // segments 3, 0 and 2.
                roads[(int)l].segments[3].crossing.Add(1);
                roads[(int)l].segments[3].crossing.Add(2);
                roads[(int)l].segments[3].crossing.Add(0);
                roads[(int)l].segments[6].crossing.Add(6);
                roads[(int)l].segments[7].crossing.Add(3);
                roads[(int)l].segments[5].crossing.Add(5);
                roads[(int)l].segments[0].crossing.Add(1);
                roads[(int)l].segments[0].crossing.Add(2);
                roads[(int)l].segments[11].crossing.Add(4);
                roads[(int)l].segments[2].crossing.Add(2);
                roads[(int)l].segments[2].crossing.Add(0);
                // Five of the seven crossing numbers are added; 1 and 6 appear in crossing lists
                // but not here.
                roads[(int)l].assassin.Add(4);
                roads[(int)l].assassin.Add(5);
                roads[(int)l].assassin.Add(3);
                roads[(int)l].assassin.Add(0);
                roads[(int)l].assassin.Add(2);
                break;
            // Nineteen segments, mostly curves, forming the chains 18 → 10 → 11 → 12 → 13 → 15 →
            // 9, 2 → 3 → 9, 0 → 16 → 1, 14 → 17 → 1, 6 → 7 → 8 → 5 and 4 → 5. Only segments 1, 5
            // and 9 list no successor.
            case Level.Interchange:
                roads[(int)l] = new RoadSegmentCollection();
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 767, -90, 631, 153, 438, 251, 0, 0, new int[] { 16 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 207, 352, 105, 388, -76, 578, 0, 0, new int[] { }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 16, 656, 181, 397, 347, 397, 0, 0, new int[] { 3 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 347, 397, 493, 397, 835, 506, 0, 0, new int[] { 9 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 1133, 557, 719, 215, 781, 91, 0, 0, new int[] { 5 }, 1, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 781, 91, 832, -5, 840, -64, 0, 0, new int[] { }, 1, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 129, 653, 246, 488, 346, 459, 0, 0, new int[] { 7 }, 1, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 346, 459, 505, 416, 630, 291, 0, 0, new int[] { 8 }, 1, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 630, 291, 734, 187, 781, 91, 0, 0, new int[] { 5 }, 1, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 835, 506, 1106, 591, 0, 0, new int[] { }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 578, -5, 533, 49, 445, 90, 0, 0, new int[] { 11 }, 12, 0, 3, false, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 445, 90, 358, 128, 360, 270, 0, 0, new int[] { 12 }, 12, 0, 3, false, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 360, 270, 359, 424, 477, 489, 0, 0, new int[] { 13 }, 12, 0, 3, false, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 477, 489, 555, 533, 649, 491, 0, 0, new int[] { 15 }, 11, 0, 3, true, true));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 1119, 507, 687, 368, 517, 338, 0, 0, new int[] { 17 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 649, 491, 704, 467, 835, 506, 0, 0, new int[] { 9 }, 10, 0, 3, true, true));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 438, 251, 283, 327, 207, 352, 0, 0, new int[] { 1 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 517, 338, 334, 310, 207, 352, 0, 0, new int[] { 1 }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 640, -81, 578, -5, 0, 0, new int[] { 10 }, 12, 0, 1, true, false));
                // Each of the six numbers 0 to 5 goes to exactly one segment (18, 0, 2, 6, 4 and
                // 14). In other levels a number can be shared by several segments.
                roads[(int)l].segments[18].crossing.Add(1);
                roads[(int)l].segments[0].crossing.Add(4);
                roads[(int)l].segments[2].crossing.Add(5);
                roads[(int)l].segments[6].crossing.Add(2);
                roads[(int)l].segments[4].crossing.Add(3);
                roads[(int)l].segments[14].crossing.Add(0);
                // Every crossing number used in this level is added.
                roads[(int)l].assassin.Add(0);
                roads[(int)l].assassin.Add(1);
                roads[(int)l].assassin.Add(2);
                roads[(int)l].assassin.Add(3);
                roads[(int)l].assassin.Add(4);
                roads[(int)l].assassin.Add(5);
                break;
            // Sixteen segments forming the chains 0 → 2, 3 → 4 → 2, 5 → 6 → 8, 7 → 8, 9 → 14, 10 →
            // 11 → 14, 12 → 13 → 15 and 1 → 15. Segments 2, 8, 14 and 15 therefore each have two
            // feeders or end a chain.
            case Level.Mainstreet:
                roads[(int)l] = new RoadSegmentCollection();
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 492, -63, 492, 482, 0, 0, new int[] { 2 }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, -78, 328, 677, 328, 0, 0, new int[] { 15 }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 492, 482, 492, 638, 0, 0, new int[] { }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, -72, 379, 384, 379, 0, 0, new int[] { 4 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 384, 379, 491, 381, 492, 482, 0, 0, new int[] { 2 }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 1111, 232, 645, 230, 0, 0, new int[] { 6 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 645, 230, 543, 228, 543, 133, 0, 0, new int[] { 8 }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 543, 657, 543, 133, 0, 0, new int[] { 8 }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 543, 133, 543, -85, 0, 0, new int[] { }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 1111, 280, 321, 280, 0, 0, new int[] { 14 }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 443, -65, 443, 177, 0, 0, new int[] { 11 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 443, 177, 443, 281, 321, 280, 0, 0, new int[] { 14 }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 592, 656, 592, 416, 0, 0, new int[] { 13 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 592, 416, 595, 330, 677, 328, 0, 0, new int[] { 15 }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 321, 280, -71, 280, 0, 0, new int[] { }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 677, 328, 1113, 328, 0, 0, new int[] { }, 10, 0, 3, true, false));
                // Numbers 0 to 7 are spread over eight segments, with several shared: 4 goes to
                // segments 5, 9 and 1; 5 to segments 0, 10 and 7; and 0 to segments 9, 1 and 3.
                roads[(int)l].segments[0].crossing.Add(5);
                roads[(int)l].segments[0].crossing.Add(1);
                roads[(int)l].segments[0].crossing.Add(2);
                roads[(int)l].segments[10].crossing.Add(5);
                roads[(int)l].segments[5].crossing.Add(4);
                roads[(int)l].segments[9].crossing.Add(4);
                roads[(int)l].segments[9].crossing.Add(6);
                roads[(int)l].segments[9].crossing.Add(0);
                roads[(int)l].segments[1].crossing.Add(0);
                roads[(int)l].segments[1].crossing.Add(4);
                roads[(int)l].segments[1].crossing.Add(7);
                roads[(int)l].segments[3].crossing.Add(0);
                roads[(int)l].segments[7].crossing.Add(1);
                roads[(int)l].segments[7].crossing.Add(3);
                roads[(int)l].segments[7].crossing.Add(5);
                roads[(int)l].segments[12].crossing.Add(1);
                // Four of the eight crossing numbers are added, in the order 0, 5, 1, 4.
                roads[(int)l].assassin.Add(0);
                roads[(int)l].assassin.Add(5);
                roads[(int)l].assassin.Add(1);
                roads[(int)l].assassin.Add(4);
                break;
            // Six segments: two straight horizontals across the frame at y 188 (leftward) and y
            // 509 (rightward). Two curve chains run from the top edge, 2 → 3 meeting at (539, 294)
            // and 4 → 5 meeting at (498, 356).
            case Level.NewYork:
                roads[(int)l] = new RoadSegmentCollection();
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 1120, 188, -69, 188, 0, 0, new int[] { }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, -76, 509, 1117, 509, 0, 0, new int[] { }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 635, -85, 627, 172, 539, 294, 0, 0, new int[] { 3 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 539, 294, 419, 463, 377, 650, 0, 0, new int[] { }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 252, -84, 323, 176, 498, 356, 0, 0, new int[] { 5 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 498, 356, 639, 502, 704, 647, 0, 0, new int[] { }, 10, 0, 3, true, false));
                // Numbers 0 to 3 only. Segment 2 gets 0, 1 and 3; segment 4 gets 0, 1 and 2;
                // segments 0 and 1 each get 2 and 3.
                roads[(int)l].segments[0].crossing.Add(2);
                roads[(int)l].segments[0].crossing.Add(3);
                roads[(int)l].segments[2].crossing.Add(0);
                roads[(int)l].segments[2].crossing.Add(1);
                roads[(int)l].segments[2].crossing.Add(3);
                roads[(int)l].segments[4].crossing.Add(0);
                roads[(int)l].segments[4].crossing.Add(1);
                roads[(int)l].segments[4].crossing.Add(2);
                roads[(int)l].segments[1].crossing.Add(2);
                roads[(int)l].segments[1].crossing.Add(3);
                // All four crossing numbers are added.
                roads[(int)l].assassin.Add(0);
                roads[(int)l].assassin.Add(1);
                roads[(int)l].assassin.Add(2);
                roads[(int)l].assassin.Add(3);
                break;
            // Sixteen segments forming the chains 4 → 7 → 14, 2 → 15 → 6, 8 → 3 → 12 → 9 and 10 →
            // 5 → 13 → 11, plus two standalone straights, 0 and 1, at y 209 and 159.
            case Level.Rio:
                roads[(int)l] = new RoadSegmentCollection();
                // Every segment of this level passes 63 as the last of the three ints, where most
                // segments of other levels pass 3.
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, -80, 209, 1113, 209, 0, 0, new int[] { }, 13, 0, 63, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 1115, 159, -76, 159, 0, 0, new int[] { }, 13, 0, 63, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 587, 646, 456, 460, 0, 0, new int[] { 15 }, 10, 0, 63, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 778, 431, 956, 431, 933, 490, 0, 0, new int[] { 12 }, 11, 0, 63, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 195, -77, 195, 89, 0, 0, new int[] { 7 }, 10, 0, 63, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 814, 560, 880, 665, 1018, 504, 0, 0, new int[] { 13 }, 12, 0, 63, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 288, 89, 288, -78, 0, 0, new int[] { }, 10, 0, 63, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 195, 89, 196, 234, 254, 322, 0, 0, new int[] { 14 }, 10, 0, 63, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, -80, 431, 778, 431, 0, 0, new int[] { 3 }, 10, 0, 63, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 822, 453, 540, -80, 0, 0, new int[] { }, 13, 0, 63, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 483, -80, 814, 560, 0, 0, new int[] { 5 }, 13, 0, 63, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 722, 387, -82, 385, 0, 0, new int[] { }, 10, 0, 63, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 933, 490, 880, 562, 822, 453, 0, 0, new int[] { 9 }, 12, 0, 63, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 1018, 504, 1024, 361, 722, 387, 0, 0, new int[] { 11 }, 11, 0, 63, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 254, 322, 474, 653, 0, 0, new int[] { }, 10, 0, 63, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 456, 460, 289, 227, 288, 89, 0, 0, new int[] { 6 }, 10, 0, 63, true, false));
                // Segments 3, 5, 12 and 13 (all curves) get smallSensor false and
                // addChangeLayerSensor true. Segments 9 and 11 get only addChangeLayerSensor true.
                // The assignments follow the pushes, since the indices must exist, and precede
                // CompleteInitialization.
                roads[(int)l].segments[3].smallSensor = false;
                roads[(int)l].segments[3].addChangeLayerSensor = true;
                roads[(int)l].segments[5].smallSensor = false;
                roads[(int)l].segments[5].addChangeLayerSensor = true;
                roads[(int)l].segments[9].addChangeLayerSensor = true;
                roads[(int)l].segments[11].addChangeLayerSensor = true;
                roads[(int)l].segments[12].smallSensor = false;
                roads[(int)l].segments[12].addChangeLayerSensor = true;
                roads[(int)l].segments[13].smallSensor = false;
                roads[(int)l].segments[13].addChangeLayerSensor = true;
                // Segments 10 and 8 each get the four numbers 0 to 3, while segments 1, 4, 0 and 2
                // each get only 4 and 5.
                roads[(int)l].segments[1].crossing.Add(5);
                roads[(int)l].segments[1].crossing.Add(4);
                roads[(int)l].segments[10].crossing.Add(0);
                roads[(int)l].segments[10].crossing.Add(1);
                roads[(int)l].segments[10].crossing.Add(2);
                roads[(int)l].segments[10].crossing.Add(3);
                roads[(int)l].segments[4].crossing.Add(4);
                roads[(int)l].segments[4].crossing.Add(5);
                roads[(int)l].segments[0].crossing.Add(5);
                roads[(int)l].segments[0].crossing.Add(4);
                roads[(int)l].segments[8].crossing.Add(3);
                roads[(int)l].segments[8].crossing.Add(2);
                roads[(int)l].segments[8].crossing.Add(0);
                roads[(int)l].segments[8].crossing.Add(1);
                roads[(int)l].segments[2].crossing.Add(4);
                roads[(int)l].segments[2].crossing.Add(5);
                // Four of the six crossing numbers are added; 1 and 2 are left out.
                roads[(int)l].assassin.Add(5);
                roads[(int)l].assassin.Add(4);
                roads[(int)l].assassin.Add(3);
                roads[(int)l].assassin.Add(0);
                break;
            // Twenty-eight segments, all passing 1 as the last of the three ints. Several chains
            // merge: 1 and 21 into 4 at (568, 397), 24 and 22 into 6 at (743, 425), and 5 and 6
            // into 7 at (787, 331). Segments 12 and 18 both lead into 14.
            case Level.River:
                roads[(int)l] = new RoadSegmentCollection();
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 360, 639, 382, 520, 471, 511, 0, 0, new int[] { 3 }, 10, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 188, 630, 211, 382, 568, 397, 0, 0, new int[] { 4 }, 10, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 266, 640, 285, 520, 353, 494, 0, 0, new int[] { 20 }, 10, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 471, 511, 614, 494, 668, 474, 0, 0, new int[] { 24 }, 10, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 568, 397, 639, 399, 702, 391, 0, 0, new int[] { 5 }, 10, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 702, 391, 782, 378, 787, 331, 0, 0, new int[] { 7 }, 10, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 743, 425, 783, 372, 787, 331, 0, 0, new int[] { 7 }, 10, 0, 1, true, false));
                // The only segment in init with two successors: 8 and 9 both start at its end,
                // (795, 221), so the network forks here.
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 787, 331, 795, 221, 0, 0, new int[] { 8, 9 }, 10, 0, 1, false, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 795, 221, 799, 164, 748, 126, 0, 0, new int[] { 27 }, 10, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 795, 221, 799, 165, 874, 165, 0, 0, new int[] { 26 }, 10, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 1134, -8, 893, 107, 764, 56, 0, 0, new int[] { 11 }, 10, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 764, 56, 608, -5, 535, 76, 0, 0, new int[] { 12 }, 10, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 535, 76, 511, 104, 508, 143, 0, 0, new int[] { 17 }, 10, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 661, 101, 617, 100, 585, 125, 0, 0, new int[] { 18 }, 10, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 470, 200, 422, 226, 368, 199, 0, 0, new int[] { 15 }, 10, 0, 1, false, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 368, 199, 305, 167, 304, 71, 0, 0, new int[] { 16 }, 10, 0, 1, false, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 304, 71, 305, 3, 410, -33, 0, 0, new int[] { }, 10, 0, 1, false, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 508, 143, 505, 182, 470, 200, 0, 0, new int[] { 14 }, 10, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 585, 125, 527, 168, 470, 200, 0, 0, new int[] { 14 }, 10, 0, 1, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 1080, 391, 937, 508, 0, 0, new int[] { 23 }, 10, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 353, 494, 420, 469, 445, 445, 0, 0, new int[] { 21 }, 10, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 445, 445, 493, 400, 568, 397, 0, 0, new int[] { 4 }, 10, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 726, 475, 724, 451, 743, 425, 0, 0, new int[] { 6 }, 10, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 937, 508, 856, 575, 773, 532, 0, 0, new int[] { 25 }, 10, 0, 1, false, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 668, 474, 718, 456, 743, 425, 0, 0, new int[] { 6 }, 10, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 773, 532, 729, 509, 726, 475, 0, 0, new int[] { 22 }, 10, 0, 1, false, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 874, 165, 1020, 170, 1113, 193, 0, 0, new int[] { }, 10, 0, 1, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 748, 126, 719, 104, 661, 101, 0, 0, new int[] { 13 }, 10, 0, 1, true, false));
                // Segment 9 is the fork branch that leads to 26; segment 8, the other branch, is
                // left unchanged.
                roads[(int)l].segments[9].specialCarAllowed = false;
                // Five segments each get four of the numbers 0 to 4, each leaving out a different
                // one. Segment 0 omits 0, segment 1 omits 1, segment 2 omits 2, segment 19 omits 4
                // and segment 10 omits 3.
                roads[(int)l].segments[0].crossing.Add(1);
                roads[(int)l].segments[0].crossing.Add(2);
                roads[(int)l].segments[0].crossing.Add(4);
                roads[(int)l].segments[0].crossing.Add(3);
                roads[(int)l].segments[1].crossing.Add(0);
                roads[(int)l].segments[1].crossing.Add(2);
                roads[(int)l].segments[1].crossing.Add(3);
                roads[(int)l].segments[1].crossing.Add(4);
                roads[(int)l].segments[2].crossing.Add(0);
                roads[(int)l].segments[2].crossing.Add(1);
                roads[(int)l].segments[2].crossing.Add(3);
                roads[(int)l].segments[2].crossing.Add(4);
                roads[(int)l].segments[19].crossing.Add(0);
                roads[(int)l].segments[19].crossing.Add(1);
                roads[(int)l].segments[19].crossing.Add(2);
                roads[(int)l].segments[19].crossing.Add(3);
                roads[(int)l].segments[10].crossing.Add(0);
                roads[(int)l].segments[10].crossing.Add(1);
                roads[(int)l].segments[10].crossing.Add(2);
                roads[(int)l].segments[10].crossing.Add(4);
                // Four of the five crossing numbers are added; 3 is left out.
                roads[(int)l].assassin.Add(0);
                roads[(int)l].assassin.Add(1);
                roads[(int)l].assassin.Add(2);
                roads[(int)l].assassin.Add(4);
                break;
            // Twenty-nine segments, almost all curves, linked into chains such as 0 → 18 → 13 → 24
            // → 14 → 3 and 5 → 19 → 7 → 27 → 15 → 21 → 1. Merges occur at 14 (from 24 and 22), 15
            // (from 16 and 27) and 20 (from 6 and 23).
            case Level.Roundabout:
                roads[(int)l] = new RoadSegmentCollection();
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 470, 649, 477, 482, 0, 0, new int[] { 18 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 390, 530, 386, 597, 353, 646, 0, 0, new int[] { }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 301, -95, 196, 38, 260, 157, 0, 0, new int[] { 26 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 417, 68, 416, -12, 513, -72, 0, 0, new int[] { }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 938, 327, 1042, 328, 1128, 349, 0, 0, new int[] { }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 1128, 170, 901, 223, 0, 0, new int[] { 19 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 582, 432, 621, 374, 682, 349, 0, 0, new int[] { 20 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 604, 242, 394, 191, 338, 259, 0, 0, new int[] { 27 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 945, 163, 844, 192, 765, 197, 0, 0, new int[] { 22 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 367, 298, 360, 358, 442, 383, 0, 0, new int[] { 23 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 556, 510, 559, 465, 582, 432, 0, 0, new int[] { 6 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 413, -83, 276, -6, 349, 153, 0, 0, new int[] { 25 }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 1122, 112, 945, 163, 0, 0, new int[] { 8 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 560, 377, 605, 354, 607, 309, 0, 0, new int[] { 24 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 476, 158, 418, 129, 417, 68, 0, 0, new int[] { 3 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 315, 318, 314, 361, 353, 393, 0, 0, new int[] { 21 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 294, 226, 317, 279, 315, 318, 0, 0, new int[] { 15 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 366, 214, 371, 257, 367, 298, 0, 0, new int[] { 9 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 477, 482, 479, 418, 560, 377, 0, 0, new int[] { 13 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 901, 223, 711, 265, 604, 242, 0, 0, new int[] { 7 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 682, 349, 751, 320, 938, 327, 0, 0, new int[] { 4 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 353, 393, 396, 429, 390, 530, 0, 0, new int[] { 1 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 765, 197, 571, 207, 476, 158, 0, 0, new int[] { 14 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 442, 383, 539, 410, 682, 349, 0, 0, new int[] { 20 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 607, 309, 610, 226, 476, 158, 0, 0, new int[] { 14 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 349, 153, 363, 185, 366, 214, 0, 0, new int[] { 17 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 260, 157, 280, 192, 294, 226, 0, 0, new int[] { 16 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 338, 259, 316, 286, 315, 318, 0, 0, new int[] { 15 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 678, 647, 552, 587, 556, 510, 0, 0, new int[] { 10 }, 10, 0, 3, true, false));
                // Numbers 0 to 5 over six segments. Segments 11 and 0 get three numbers each, and
                // segment 28 is the last index pushed above.
                roads[(int)l].segments[2].crossing.Add(4);
                roads[(int)l].segments[11].crossing.Add(2);
                roads[(int)l].segments[11].crossing.Add(0);
                roads[(int)l].segments[11].crossing.Add(5);
                roads[(int)l].segments[0].crossing.Add(3);
                roads[(int)l].segments[0].crossing.Add(2);
                roads[(int)l].segments[0].crossing.Add(4);
                roads[(int)l].segments[28].crossing.Add(3);
                roads[(int)l].segments[5].crossing.Add(0);
                roads[(int)l].segments[5].crossing.Add(3);
                roads[(int)l].segments[5].crossing.Add(1);
                roads[(int)l].segments[12].crossing.Add(0);
                // Three of the six crossing numbers are added.
                roads[(int)l].assassin.Add(0);
                roads[(int)l].assassin.Add(2);
                roads[(int)l].assassin.Add(3);
                break;
            // Twenty-two segments. Every curve here passes false as its first bool, and the chains
            // merge at (797, 225), (656, 90), (394, 514) and (228, 354), e.g. 1 → 2 → 3 → 4 and 5
            // → 6 → 4.
            case Level.SanFrancisco:
                roads[(int)l] = new RoadSegmentCollection();
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 655, 648, 656, 90, 0, 0, new int[] { 19 }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 462, -74, 462, 116, 0, 0, new int[] { 2 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 462, 116, 465, 223, 667, 225, 0, 0, new int[] { 3 }, 10, 0, 3, false, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 667, 225, 797, 225, 0, 0, new int[] { 4 }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 797, 225, 1115, 225, 0, 0, new int[] { }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 719, 644, 719, 305, 0, 0, new int[] { 6 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 719, 305, 720, 224, 797, 225, 0, 0, new int[] { 4 }, 10, 0, 3, false, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 394, -70, 394, 514, 0, 0, new int[] { 14 }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 589, 646, 589, 457, 0, 0, new int[] { 9 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 589, 457, 583, 349, 361, 354, 0, 0, new int[] { 10 }, 10, 0, 3, false, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 361, 354, 228, 354, 0, 0, new int[] { 13 }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 332, -78, 332, 256, 0, 0, new int[] { 12 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 332, 256, 332, 354, 228, 354, 0, 0, new int[] { 13 }, 10, 0, 3, false, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 228, 354, -76, 354, 0, 0, new int[] { }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 394, 514, 394, 638, 0, 0, new int[] { }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 740, 160, 658, 158, 656, 90, 0, 0, new int[] { 19 }, 10, 0, 3, false, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, -73, 416, 289, 416, 0, 0, new int[] { 17 }, 10, 0, 3, true, false));
                roads[(int)l].push(BezierRoadSegment.convertToWorld(worldWidth, worldHeight, 289, 416, 393, 417, 394, 514, 0, 0, new int[] { 14 }, 10, 0, 3, false, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 1121, 160, 740, 160, 0, 0, new int[] { 15 }, 10, 0, 3, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 656, 90, 656, -78, 0, 0, new int[] { }, 10, 0, 3, true, false));
                // Segments 20 and 21 run along x 527 in opposite directions from y -200 to 775,
                // past the frame at both ends. They are the only segments passing 4 as the last
                // int, and neither has successors or crossing numbers.
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 527, -200, 527, 775, 0, 0, new int[] { }, 10, 0, 4, true, false));
                roads[(int)l].push(LinearRoadSegment.convertToWorld(worldWidth, worldHeight, 527, 775, 527, -200, 0, 0, new int[] { }, 10, 0, 4, true, false));
                // Numbers 0 to 7 over eight segments. Segments 0, 1, 7 and 8 get two numbers each,
                // and 3 is shared by segments 8 and 16.
                roads[(int)l].segments[0].crossing.Add(7);
                roads[(int)l].segments[0].crossing.Add(1);
                roads[(int)l].segments[5].crossing.Add(1);
                roads[(int)l].segments[8].crossing.Add(3);
                roads[(int)l].segments[8].crossing.Add(5);
                roads[(int)l].segments[18].crossing.Add(0);
                roads[(int)l].segments[1].crossing.Add(0);
                roads[(int)l].segments[1].crossing.Add(2);
                roads[(int)l].segments[7].crossing.Add(4);
                roads[(int)l].segments[7].crossing.Add(6);
                roads[(int)l].segments[11].crossing.Add(4);
                roads[(int)l].segments[16].crossing.Add(3);
                // Four of the eight crossing numbers are added.
                roads[(int)l].assassin.Add(0);
                roads[(int)l].assassin.Add(1);
                roads[(int)l].assassin.Add(3);
                roads[(int)l].assassin.Add(4);
                break;
        }
        // Runs once per build, after every push, crossing and assassin addition and flag
        // assignment of the chosen case. A later init call for this level returns early only if
        // the collection reports initialized by then.
        roads[(int)l].CompleteInitialization();
    
    }
}
