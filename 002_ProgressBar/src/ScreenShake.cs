/*
 * While isshakeCamera is set, shakes a camera by moving its viewport rect origin to a random
 * offset of up to shakeDelta on each axis. It does this at most fps times per second, then
 * restores the full-screen rect.
 */
using UnityEngine;


public class ScreenShake : MonoBehaviour
{
    float shakeTime = 0.0f;
    float fps = 20.0f;
    float frameTime;
    float shakeDelta = 0.005f;
    public Camera cam;
    public bool isshakeCamera;

    void Start()
    {
        shakeTime = 2.0f;
        fps = 20.0f;
        frameTime = 0.03f;
        shakeDelta = 0.005f;
    }

    void Update()
    {
        if (isshakeCamera && shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            if (shakeTime <= 0.0f)
            {
                // The shake length is reset to 1 s here, while Start sets 2 s, so only the first
                // shake lasts 2 s.
                cam.rect = new Rect(0.0f, 0.0f, 1f, 1f);
                isshakeCamera = false;
                shakeTime = 1;
                fps = 20.0f;
                frameTime = 0.03f;
                shakeDelta = 0.005f;
            }
            else
            {
                frameTime += Time.deltaTime;
                // With fps 20 the offset changes at most every 0.05 s; frameTime starts at 0.03,
                // so the first change comes about 0.02 s in.
                if (frameTime > 1.0 / fps)
                {
                    frameTime = 0;
                    cam.rect = new Rect(shakeDelta * (-1.0f + 2.0f * UnityEngine.Random.value), shakeDelta * (-1.0f + 2.0f * UnityEngine.Random.value), 1f, 1f);
                }
            }

        }

    }
}
