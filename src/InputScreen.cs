using UnityEngine;
using UnityEngine.EventSystems;

// On a full-screen UI object: each finished drag is a swipe along its longer axis.
public class InputScreen : MonoBehaviour, IEndDragHandler {
    public delegate void SwipeInputDelegate ( string directionName );
    public static event SwipeInputDelegate swipeInputDelegate;
    
    public void OnEndDrag ( PointerEventData eventData ) {
        float x = eventData.position.x - eventData.pressPosition.x;
        float y = eventData.position.y - eventData.pressPosition.y;
        
        string directionName;
        if ( System.Math.Abs (x) > System.Math.Abs (y) ) {
            directionName = x > 0 ? "Right" : "Left";
        } else {
            directionName = y > 0 ? "Up" : "Down";
        }
        
        // Nothing listens while a map loads.
        if ( swipeInputDelegate != null ) {
            swipeInputDelegate (directionName);
        }
    }
}
