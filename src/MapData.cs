using System.Collections.Generic;

public class MapData {
    public int[,] tiles;
    public List<Road2> roads = new List<Road2> ();
    // The start and the signs; the end is not placed as a sign.
    public List<Monument> monuments = new List<Monument> ();
    public Monument start;
    public Monument end;
}
