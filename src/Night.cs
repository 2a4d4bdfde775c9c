/*
 * Every frame, activates only the night object whose index equals ControlCam's gameMode and hides
 * the others.
 */
using UnityEngine;

public class Night : MonoBehaviour {
	public GameObject[] night;
	public ControlCam controlCam;

    // Update is called once per frame
    void Update () {
		for (int i = 0; i < night.Length; i++) {
			if (i == controlCam.gameMode) {
				night [i].SetActive (true);
			} else
				night [i].SetActive (false);
		}
	}
}
