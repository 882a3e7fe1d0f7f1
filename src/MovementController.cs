/*
 * Drives the car from the map's start point to its end point, one road at a time. SetData places
 * the car and calls ChooseNextRoad. That method picks a road touching the current point and starts
 * MoveCar, which calls ChooseNextRoad again on arrival. This repeats until the end point is
 * reached and movementCompleteDelegate fires. Swipes are relative to the car's heading:
 * directionIndexes numbers Up 0, Right 1, Down 2, Left 3, and DirectionForCurrentRotation adds the
 * swipe's index to the heading's index, modulo 4.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MovementController : MonoBehaviour {
    public Transform signUIPrefab;
    
    public delegate void MovementCompleteDelegate ();
    public static event MovementCompleteDelegate movementCompleteDelegate;
    
    private MapData mapData;
    private DisplayCar displayCar;
    
    private const string DEFAULT_INPUT = "Up";
    private string currentInput = DEFAULT_INPUT;

    private Road2 currentRoad;
    private RoadPoint currentRoadPoint;
    
    private Dictionary<int, string> indexesDirection = new Dictionary<int, string> ( );
    private Dictionary<string, int> directionIndexes = new Dictionary<string, int> () {
        { DEFAULT_INPUT, 0 },
        { "Right", 1 },
        { "Down", 2 },
        { "Left", 3 },
    };
    private int currentDirectionIndex;

    public void SetData (MapData mapData) {
        currentDirectionIndex = directionIndexes[DEFAULT_INPUT];
        
        // Dictionary.Add throws on a key already present, so SetData is meant to run once per
        // component.
        foreach ( KeyValuePair<string, int> pair in directionIndexes ) {
            indexesDirection.Add (pair.Value, pair.Key);
        }
        
        this.mapData = mapData;
        InputScreen.swipeInputDelegate += SwipeInputListener;
        CarScript.signCollisionDelegate += SignCollisionListener;
        
        currentRoadPoint = RoadPointFromMonument (mapData.start);
        
        displayCar = GetComponent<DisplayCar>();
        displayCar.CreateCar (currentRoadPoint);
        
        ChooseNextRoad ();
    }
    
    void OnDestroy () {
        InputScreen.swipeInputDelegate -= SwipeInputListener;
        CarScript.signCollisionDelegate -= SignCollisionListener;
    }
    
    private void ChooseNextRoad () {
        DebugLog("CHOOSE NEXT ROAD");

        List<Road2> validRoads = new List<Road2> ();
        
        foreach ( Road2 road in mapData.roads ) {
            // Leaving out the road just driven stops the car from turning straight back.
            if ( currentRoad == null || road != currentRoad )
                if ( road.point1.IsEqual ( currentRoadPoint ) || road.point2.IsEqual ( currentRoadPoint ) ) {
                    validRoads.Add (road);
                }
        }
        
        Dictionary<string, Road2> nextRoads = new Dictionary<string, Road2> ();
        foreach ( Road2 road in validRoads ) {
            DebugLog ("VALID ROAD: " + road);
            
            // Each road is keyed by where its far end lies from the current point, with x tested
            // before y. A point can have at most one road per direction, or Add throws.
            if ( road.point1.IsEqual (currentRoadPoint) ) {
                if ( road.point2.x - currentRoadPoint.x > 0 ) {
                    nextRoads.Add ("Right", road);
                } else if ( road.point2.x - currentRoadPoint.x < 0 ) {
                    nextRoads.Add ("Left", road);
                } else if ( road.point2.y - currentRoadPoint.y > 0 ) {
                    nextRoads.Add (DEFAULT_INPUT, road);
                } else if ( road.point2.y - currentRoadPoint.y < 0 ) {
                    nextRoads.Add ("Down", road);
                }
            }
            
            if ( road.point2.IsEqual (currentRoadPoint) ) {
                if ( road.point1.x - currentRoadPoint.x > 0 ) {
                    nextRoads.Add ("Right", road);
                } else if ( road.point1.x - currentRoadPoint.x < 0 ) {
                    nextRoads.Add ("Left", road);
                } else if ( road.point1.y - currentRoadPoint.y > 0 ) {
                    nextRoads.Add (DEFAULT_INPUT, road);
                } else if ( road.point1.y - currentRoadPoint.y < 0 ) {
                    nextRoads.Add ("Down", road);
                }
            }
        }
        
        RoadPoint endPoint = RoadPointFromMonument(mapData.end);
        // Reaching the end fires the completion event and shows the end monument as a sign, then
        // returns without starting another move.
        if ( endPoint.IsEqual (currentRoadPoint) ) {
            movementCompleteDelegate();
            SignCollisionListener( mapData.end );
            
            return;
        }
        
        // Order of preference: the direction last swiped if such a road exists, then straight
        // ahead (rotating "Up" gives the current heading), then the last key enumerated. With no
        // road left, the indexer below throws.
        string selectedInput = DirectionForCurrentRotation (DEFAULT_INPUT);
        if ( nextRoads.ContainsKey (currentInput) ) {
            selectedInput = currentInput;
        } else {
            if ( !nextRoads.ContainsKey (selectedInput) ) {
                foreach ( KeyValuePair<string, Road2> pair in nextRoads ) {
                    selectedInput = pair.Key;
                }
            }
        }

        RoadPoint start = currentRoadPoint;

        currentRoad = nextRoads[ selectedInput ];
        RoadPoint end = currentRoad.point1.IsEqual( currentRoadPoint ) ? currentRoad.point2 : currentRoad.point1;
        
        DebugLog ("New Road: " + currentRoad + ", currentRoadPoint: " + currentRoadPoint + ", input: " + selectedInput);
        
        StartCoroutine (MoveCar (start, end, 3));
        displayCar.SetDirection (selectedInput);

        // The heading becomes the chosen direction, and the pending input goes back to straight
        // ahead. The car keeps going straight at the next junction unless a new swipe comes in.
        currentDirectionIndex = directionIndexes[selectedInput];
        
        displayCar.SetInputFeedback (DEFAULT_INPUT);
        currentInput = DirectionForCurrentRotation (DEFAULT_INPUT);
    }
    
    private RoadPoint RoadPointFromMonument ( Monument monument ) {
        // The y axis is flipped against the tile rows: with 5 rows, tile y 0 at position y 1
        // gives 5 - 0 - 1 + 1 - 1 = 4.
        int rows = mapData.tiles.GetLength (1);
        
        float x = monument.tileIndex[0] + monument.positionOnTile.x - 1;
        float y = rows - monument.tileIndex[1] - 1 + monument.positionOnTile.y - 1;
        
        return new RoadPoint (x, y);
    }
    
    /// <summary>
    /// Mathf.Lerp clamps its factor to 0–1, so the last frame, where percentage may pass 1, puts
    /// the car exactly on end. After that, ChooseNextRoad starts the next leg as a new coroutine.
    /// </summary>
    public IEnumerator MoveCar ( RoadPoint start, RoadPoint end, float lerpTime = 0.5f ) {
        float startTime = Time.time;
        float timeSinceStart = 0;
        float percentage = 0;
        
        while ( true ) {
            timeSinceStart = Time.time - startTime;
            percentage = timeSinceStart / lerpTime;
            
            float currentX = Mathf.Lerp (start.x, end.x, percentage);
            float currentY = Mathf.Lerp (start.y, end.y, percentage);

            displayCar.SetPosition (new RoadPoint (currentX, currentY));
            
            if ( percentage >= 1 ) {
                break;
            }
            
            yield return new WaitForEndOfFrame();
        }

        currentRoadPoint = end;
        
        ChooseNextRoad ();
    }
    
    private string DirectionForCurrentRotation ( string directionName ) {
        int index = directionIndexes[directionName];
        
        int nextIndex = ( currentDirectionIndex + index ) % 4;
        
        return indexesDirection[nextIndex];
    }
    
    private void SwipeInputListener ( string directionName ) {
        displayCar.SetInputFeedback ( directionName );
        // The feedback shows the raw swipe, but the stored input is in map terms. For example,
        // heading Left (3) and swiping Right (1) gives (3 + 1) % 4 = 0, Up.
        currentInput = DirectionForCurrentRotation ( directionName );
    }
    
    private void SignCollisionListener ( Monument sign ) {
        // Only signs on the road being driven react, and a sign whose image is "start" is ignored.
        if ( currentRoad.IsEqual ( sign.road ) ) {
            if(sign.image == "start") {
				return;
			}
            
            Transform glass = GameObject.Find("CanvasUI/Glass").transform;
            // The sign UI is parented to CanvasUI/Glass at that object's position.
            Transform canvasSign = Instantiate (signUIPrefab, glass.position, Quaternion.identity,glass);
            canvasSign.GetComponent<DisplaySign>().Initiate (sign);
            
            canvasSign.name = "Sign " + sign.image;
            
        }
    }
    
    private void DebugLog ( string str ) {
        // Logging stays off unless this is set to true.
        bool logging = false;
        
        if ( logging ) {
            Debug.Log (str);
        }
    }
}
