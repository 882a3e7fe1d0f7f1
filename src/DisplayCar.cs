/*
 * Shows the car and a direction arrow parented to it. CreateCar must run first; then SetPosition
 * moves the car, SetDirection turns it, and SetInputFeedback turns only the arrow relative to the
 * car.
 */
using UnityEngine;

public class DisplayCar : MonoBehaviour {
    public Transform carPrefab;
    public Transform arrowPrefab;
    
    private static readonly string[] DIRECTIONS = { "Up", "Right", "Down", "Left" };
    
    private Transform car;
    private Transform arrow;
    
    public void CreateCar ( RoadPoint point ) {
        car = Instantiate (carPrefab, new Vector3 (point.x, point.y, 0), Quaternion.identity);
        arrow = Instantiate (arrowPrefab, car.position, car.rotation, car);
    }
    
    public void SetPosition ( RoadPoint point ) {
        car.position = new Vector3 (point.x, point.y, 0);
    }
    
    public void SetDirection ( string directionName ) {
        car.rotation = Rotation (directionName);
    }
    
    // "Up" points straight ahead of the car.
    public void SetInputFeedback ( string directionName ) {
        arrow.localRotation = Rotation (directionName);
    }
    
    /// <summary>
    /// Turns in steps of -90 degrees about z, in Up, Right, Down, Left order: Left gives -270, and
    /// an unknown name gives +90.
    /// </summary>
    private Quaternion Rotation ( string directionName ) {
        return Quaternion.Euler (0, 0, -90 * System.Array.IndexOf (DIRECTIONS, directionName));
    }
}
