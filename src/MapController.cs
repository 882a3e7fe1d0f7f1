/*
 * Loads the current level's map data, waiting one frame at a time until the loader reports ready,
 * then gives it to DisplayMap and MovementController. When MovementController raises its
 * completion event, the level counter goes up and, after two seconds, the "Level" scene loads
 * again, or "Lobby" once the counter passes 2.
 */
using UnityEngine;
using System.Collections;

public class MapController : MonoBehaviour {
    public delegate void MapCompleteDelegate(int score);
    public static event MapCompleteDelegate mapCompleteDelegate;
    
    private MapLoader mapLoader;
    private MapData mapData;
    
    private IEnumerator Start ( ) {
        mapLoader = GetComponent<MapLoader>();
        mapLoader.LoadMapData (Constants.currentLevel);
        
        while ( ! mapLoader.GetIsReady () )
            yield return null;
        
        StartMap();
    }
    
    private void StartMap () {
        mapData = mapLoader.GetMapData ();
        Debug.Log(mapData);
        GetComponent<DisplayMap>().SetData (mapData);
        GetComponent<MovementController>().SetData (mapData);
        
        // Subscribed only after SetData, which already starts the car's first move.
        MovementController.movementCompleteDelegate += MovementCompleteListener;
    }
    
    void OnDestroy () {
        MovementController.movementCompleteDelegate -= MovementCompleteListener;
    }
    
    private void MovementCompleteListener () {
        Constants.currentLevel ++;
        
        StartCoroutine (LoadNextLevel ());
    }
    
    public IEnumerator LoadNextLevel ( ) {
        
        yield return new WaitForSeconds(2);
        
        string sceneName = "Level";
        // With levels counted from 1, finishing level 2 makes the counter 3 and returns to the
        // lobby.
        if ( Constants.currentLevel > 2 ) {
            sceneName = "Lobby";
        }
        
        Application.LoadLevel (sceneName);
    }
}
