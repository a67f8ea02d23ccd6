using UnityEngine;

public class CaravanMove : MonoBehaviour {

	// Use this for initialization
    private float curPos;
	void Start () {
        curPos = transform.position.x;
        // Disabling vSync lets the frame rate run uncapped by the display.
        QualitySettings.vSyncCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
        if (Time.timeScale != 0)
        {
            // Moves left along x at the shared wagon speed, scaled by frame time so the speed is
            // independent of frame rate.
            transform.Translate(-CaravanController.instance.wagonSpeed * Time.deltaTime, 0, 0);
        }
	}
}
