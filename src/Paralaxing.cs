/*
 * Shifts each background layer against the camera's motion to give a parallax effect. Start
 * derives a per-layer scale from each layer's z, and LateUpdate moves every layer by the camera's
 * frame-to-frame change times that scale divided by smoothing.
 */
using UnityEngine;

public class Paralaxing : MonoBehaviour
{
    public Transform[] backgrounds;
    public float smoothing;

    private float[] parallaxScales;
    private Vector3 previousCameraPosition;

    // Start is called before the first frame update
    void Start()
    {
        previousCameraPosition = transform.position;
        parallaxScales = new float[backgrounds.Length];
        for(int i = 0; i < parallaxScales.Length; i++)
        {
            // A layer at z = -5 gets scale 5, so layers further behind (more negative z) move
            // more.
            parallaxScales[i] = backgrounds[i].position.z * -1;
        }
    }

    private void LateUpdate()
    {
        for (int i = 0; i < backgrounds.Length; i++)
        {
            // Example: the camera moves +2 in x, scale is 5 and smoothing is 10, so parallax.x =
            // -2 * 0.5 = -1 and the layer slides 1 unit the other way.
            Vector3 parallax = (previousCameraPosition - transform.position) * (parallaxScales[i] / smoothing);
            backgrounds[i].position = new Vector3(backgrounds[i].position.x + parallax.x, backgrounds[i].position.y + parallax.y, backgrounds[i].position.z);
        }
        previousCameraPosition = transform.position;
    }
}
