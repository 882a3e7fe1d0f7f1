using UnityEngine;
using UnityEngine.UI;

public class DisplaySign : MonoBehaviour {
    public void Initiate ( Monument sign ) {
        // The sprite is named by the monument's image, such as "stop".
        GetComponent<Image>().sprite = Resources.Load<Sprite> (sign.image);
    }
}
