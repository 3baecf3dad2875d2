/*
 * Jitters the main camera around its position while shaking is on. shake starts a coroutine only
 * if one is not running. stopShaking clears the flag, and the loop then ends on its next frame and
 * puts the camera back where it started.
 */
using UnityEngine;
using System.Collections;

public class CameraShaker : MonoBehaviour {

    bool isShaking;
    float duration = 5f;
    public float magnitude = 0.01f;


    public void shake()
    {
        if (!isShaking)
        {
            Debug.Log("Start shaking");
            isShaking = true;
            StartCoroutine(Shake());
        }
    }
    public void stopShaking()
    {
        isShaking = false;
    }

    private IEnumerator Shake()
    {
        Debug.Log("Shaking");
        float elapsed = 0f;

        // The position is stored once, so each offset is taken from the rest position and does not
        // build up over frames.
        Vector3 originalCamPos = Camera.main.transform.localPosition;

        while (isShaking)
        {
            elapsed += Time.deltaTime;

            // With 0.5 here, 4 * 0.5 - 3 = -1 clamps to 0, so damper is 1 and each axis moves by
            // up to ±magnitude.
            float percentComplete = 0.5f;

            // map value to [0, 1]
            float damper = 1f - Mathf.Clamp(4f * percentComplete - 3f, 0f, 1f);

            // map value to [-1, 1]
            float x = Random.value * 2f - 1f;
            float y = Random.value * 2f - 1f;

            x *= magnitude * damper;
            y *= magnitude * damper;

            // x and y jitter around the stored position, and z keeps the stored value.
            Camera.main.transform.localPosition = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);

            yield return null;
        }
        Debug.Log("Stopped shaking");
        Camera.main.transform.localPosition = originalCamPos;
    }
}
