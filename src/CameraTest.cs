/*
 * While time runs at normal speed, zooms the main camera in from an orthographic size of 13.25 to
 * 7 and keeps it centred on the player clone.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraTest : MonoBehaviour
{
    private void Start()
    {
        Camera.main.orthographicSize = 13.25f;
    }

    private void Update()
    {
        if (Time.timeScale == 1)
        {
            if (Camera.main.orthographicSize > 7)
            {
                Camera.main.orthographicSize--;
                // The size drops by one per frame: 13.25, 12.25, down to 7.25, then 6.25, which is
                // raised back to 7.
                if (Camera.main.orthographicSize <= 7)
                    Camera.main.orthographicSize = 7;
            }
            gameObject.transform.position = new Vector3(GameObject.Find("Player(Clone)").GetComponent<Transform>().position.x, GameObject.Find("Player(Clone)").GetComponent<Transform>().position.y, -15);
        }
    }
}
