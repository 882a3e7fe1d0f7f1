/*
 * Holds the Monument given through SetData or set in the public field.
 */
using UnityEngine;

public class SignScript : MonoBehaviour {
    public Monument monument;
    
    public void SetData ( Monument monument ) {
        this.monument = monument;
    }
}
