/*
 * Moves the camera along x with the player, keeping the horizontal gap measured in Start, while
 * its own y and z stay unchanged.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
    private Transform player;
    private float offset;
    void Start()
    {
        player = GameObject.Find("PlayerSprite").transform;
        offset = transform.localPosition.x - player.localPosition.x;
    }

    // Update is called once per frame
    void Update()
    {
        // This is an exact compare, so while paused (timeScale 0) or at any other speed the camera
        // stays put.
        if (Time.timeScale == 1f)
        {
            transform.localPosition = new Vector3
                                      (
                                      player.localPosition.x + offset,
                                      transform.localPosition.y,
                                      transform.localPosition.z
                                      );
        }
    }
}
