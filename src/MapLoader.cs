/*
 * Reads a level file through a coroutine into one MapData and sets isReady at the end, so callers
 * poll GetIsReady before reading GetMapData. Lines are told apart by word count: one word is a
 * tile row, four words a road, and any other count a monument. A monument's road index points into
 * the roads read so far, so its road must appear earlier in the file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

// Resources/Level<n> lines: tile kinds of a row from the top ("0110"), a road "x1 y1 x2 y2", or a
// monument "image tileX tileY positionX positionY roadIndex".
public class MapLoader : MonoBehaviour {
    private MapData mapData = new MapData ();
    private bool isReady = false;
    
    public void LoadMapData ( int level ) {
        StartCoroutine (Load ("Level" + level));
    }
    
    public bool GetIsReady () {
        return isReady;
    }
    
    public MapData GetMapData () {
        return mapData;
    }
    
    private IEnumerator Load ( string path ) {
        ResourceRequest request = Resources.LoadAsync<TextAsset> (path);
        yield return request;
        
        List<string> rows = new List<string> ();
        foreach ( string line in ((TextAsset) request.asset).text.Trim ().Split ('\n') ) {
            string[] words = line.Split (' ');
            // Invariant culture parses "0.5" the same under any locale.
            float N ( int i ) => float.Parse (words[i], CultureInfo.InvariantCulture);
            
            if ( words.Length == 1 ) {
                rows.Add (line);
            } else if ( words.Length == 4 ) {
                mapData.roads.Add (new Road2 { point1 = new RoadPoint (N (0), N (1)), point2 = new RoadPoint (N (2), N (3)) });
            } else {
                mapData.monuments.Add (new Monument { image = words[0], tileIndex = new[] { (int) N (1), (int) N (2) }, positionOnTile = new Vector2 (N (3), N (4)), road = mapData.roads[ (int) N (5) ] });
            }
        }
        
        // Find gives null when no monument has that image.
        mapData.start = mapData.monuments.Find (monument => monument.image == "start");
        mapData.end = mapData.monuments.Find (monument => monument.image == "end");
        mapData.monuments.Remove (mapData.end);
        // The width comes from the first row; '1' - '0' gives tile kind 1.
        mapData.tiles = new int[ rows[0].Length, rows.Count ];
        for ( int y = 0; y < rows.Count; y++ ) {
            for ( int x = 0; x < rows[y].Length; x++ ) {
                mapData.tiles[x, y] = rows[y][x] - '0';
            }
        }
        
        isReady = true;
    }
}
