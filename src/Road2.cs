/// <summary>
/// A road segment; IsEqual needs both endpoints equal, in the same order.
/// </summary>
public class Road2 {
    public RoadPoint point1;
    public RoadPoint point2;
    
    public bool IsEqual ( Road2 road ) {
        return point1.IsEqual (road.point1) && point2.IsEqual (road.point2);
    }
}
