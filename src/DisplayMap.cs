/*
 * Creates a tile per map cell and a sign per monument, with the first file row at the top.
 */
using UnityEngine;

public class DisplayMap : MonoBehaviour {
    public Transform[] tilePrefabs;
    public Transform signPrefab;
    
    public void SetData ( MapData mapData ) {
        int rows = mapData.tiles.GetLength (1);
        
        for ( int x = 0; x < mapData.tiles.GetLength (0); x++ ) {
            for ( int y = 0; y < rows; y++ ) {
                // Row y lands at height rows - y - 1: with 3 rows, row 0 is placed at 2.
                Instantiate (tilePrefabs[ mapData.tiles[x, y] ], new Vector3 (x, rows - y - 1, 0), Quaternion.identity);
            }
        }
        
        foreach ( Monument monument in mapData.monuments ) {
            // Tile cell plus offset, shifted by -1 on both axes: tile (2, 1) with offset (0.5,
            // 0.5) and 3 rows gives (1.5, 0.5).
            float x = monument.tileIndex[0] + monument.positionOnTile.x - 1;
            float y = rows - monument.tileIndex[1] - 1 + monument.positionOnTile.y - 1;
            
            Transform sign = Instantiate (signPrefab, new Vector3 (x, y, 0), Quaternion.identity);
            sign.GetComponent<SignScript>().SetData (monument);
        }
    }
}
