/*
 * A level-file marker: image, tile cell, offset on it, road.
 */
using UnityEngine;

public class Monument {
    public string image;
    public int[] tileIndex;
    public Vector2 positionOnTile;
    public Road2 road;
}
