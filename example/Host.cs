/*
 * Runs the game from a console: Play loads a level, then Main steps Application.RunFrame every 20
 * ms until the "Lobby" level loads. Typed direction names become faked drags on the InputScreen.
 * The car's position and heading are printed every 50 frames, and each newly opened sign panel is
 * printed when it appears. BuildScene, which Application calls after clearing the scene, creates
 * the Level objects and their prefabs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

// The host's part: builds what the "Level" scene would hold, steps frames in real time and turns each
// typed Up, Right, Down or Left into a drag on the InputScreen.
public static class Host {
    private static readonly string[] DIRECTIONS = { "Up", "Right", "Down", "Left" };
    
    public static void Main () {
        Task<string> typed = Task.Run (Console.ReadLine);
        HashSet<GameObject> panels = new HashSet<GameObject> ();
        Play (0);
        for ( int frame = 1; Application.loadedLevelName != "Lobby"; frame++ ) {
            // At the end of input ReadLine gives null, and then no new read starts.
            if ( typed.IsCompleted && typed.Result != null ) {
                Swipe (typed.Result.Trim ());
                typed = Task.Run (Console.ReadLine);
            }
            Application.RunFrame ();
            
            Transform car = GameObject.Find ("Car")?.transform;
            if ( car != null && frame % 50 == 0 ) {
                // DisplayCar sets z to -90 times the direction index, so negating it gives the
                // index back: Left's -270 gives 270 / 90 = 3.
                Console.WriteLine ($"Car at ({car.position.x:0.0}, {car.position.y:0.0}) facing {DIRECTIONS[ (int) -car.rotation.eulerAngles.z / 90 ]}");
            }
            // Add is false for an object already seen, so each panel prints once, in the first
            // frame it is found.
            foreach ( GameObject panel in GameObject.scene.Where (o => o.GetComponent<DisplaySign> () != null && panels.Add (o)) ) {
                Console.WriteLine (panel.name + " opens");
            }
            Thread.Sleep (20);
        }
    }
    
    public static void Play ( int level ) {
        Constants.currentLevel = level;
        Application.buildScene = BuildScene;
        Application.LoadLevel ("Level");
        // LoadLevel only records the name; this frame builds the scene and runs Start, so the
        // Level objects exist when Play returns.
        Application.RunFrame ();
    }
    
    public static void Swipe ( string directionName ) {
        // An unknown name gives IndexOf -1, a negative angle, and is ignored. Right gives a drag
        // ending at (100, about 0) from the default press point (0, 0), so InputScreen sees the
        // larger x distance.
        double angle = Array.IndexOf (DIRECTIONS, directionName) * Math.PI / 2;
        if ( angle >= 0 ) {
            GameObject.Find ("InputScreen")?.GetComponent<IEndDragHandler> ().OnEndDrag (new PointerEventData {
                position = new Vector2 ((float) Math.Sin (angle) * 100, (float) Math.Cos (angle) * 100)
            });
        }
    }
    
    private static void BuildScene ( string sceneName ) {
        Console.WriteLine ("Loaded " + sceneName + " " + Constants.currentLevel);
        if ( sceneName == "Level" ) {
            new GameObject ("Glass").transform.parent = new GameObject ("CanvasUI").transform;
            new GameObject ("InputScreen", typeof (InputScreen));
            GameObject map = new GameObject ("Map", typeof (MapLoader), typeof (DisplayMap), typeof (MovementController), typeof (DisplayCar), typeof (MapController));
            map.GetComponent<DisplayMap> ().tilePrefabs = new[] { Prefab ("Grass"), Prefab ("Road") };
            map.GetComponent<DisplayMap> ().signPrefab = Prefab ("Sign", typeof (SignScript), typeof (Collider2D));
            map.GetComponent<MovementController> ().signUIPrefab = Prefab ("SignPanel", typeof (Image), typeof (DisplaySign));
            map.GetComponent<DisplayCar> ().carPrefab = Prefab ("Car", typeof (CarScript), typeof (Collider2D));
            map.GetComponent<DisplayCar> ().arrowPrefab = Prefab ("Arrow");
        }
    }
    
    private static Transform Prefab ( string name, params Type[] components ) {
        GameObject prefab = new GameObject (name, components);
        // Out of the scene, the template gets no Start call, no collisions and no Find match; the
        // copies made by Instantiate do.
        GameObject.scene.Remove (prefab);
        return prefab.transform;
    }
}
