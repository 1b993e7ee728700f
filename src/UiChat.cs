/*
 * On screens 960 pixels tall or shorter, Awake raises both anchors of the widget by 36 units.
 */
using UnityEngine;

public class UiChat : MonoBehaviour {

    void Awake() {
        if (Screen.height <= 960) {
            UIWidget uiw = transform.GetComponent<UIWidget>();
            if (uiw != null) {
                uiw.bottomAnchor.absolute += 36;
                uiw.topAnchor.absolute += 36;
            }
        }
    }
	void Start () {
	
	}
}
