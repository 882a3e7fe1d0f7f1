/// <summary>
/// A map point; IsEqual compares both float coordinates exactly.
/// </summary>
public class RoadPoint {
    public float x;
    public float y;
    
    public RoadPoint ( float x, float y ) {
        this.x = x;
        this.y = y;
    }
    
    public bool IsEqual ( RoadPoint point ) {
        return x == point.x && y == point.y;
    }
}
