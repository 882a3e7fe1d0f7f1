/*
 * Passes each trigger contact of the car to signCollisionDelegate, as the monument held by the
 * touched object's SignScript.
 */
using UnityEngine;

public class CarScript : MonoBehaviour {
    public delegate void SignCollisionDelegate ( Monument sign );
    public static event SignCollisionDelegate signCollisionDelegate;
    
    void OnTriggerEnter2D ( Collider2D other ) {
        signCollisionDelegate (other.GetComponent<SignScript>().monument);
    }
}
