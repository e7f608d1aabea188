using UnityEngine;

/// <summary>
/// Detaches the camera from its parent and follows a placeholder left in its place, so the camera
/// can ignore part of the parent's rotation.
/// </summary>
public class CameraRig : MonoBehaviour
{
    public bool hardRig;

    private Transform rigReplacer;
    private Vector3 originRotation;

    void Awake()
    {
        rigReplacer = new GameObject("rigReplacer").transform;
        // The placeholder takes the camera's starting pose under the same parent.
        rigReplacer.Set(transform);
        rigReplacer.SetParent(transform.parent);

        originRotation = transform.eulerAngles;

        transform.SetParent(null);
    }

    void Update()
    {
        transform.position = rigReplacer.position;

        if (hardRig)
        {
            transform.rotation = rigReplacer.rotation;
        }
        else
        {
            float pitch;

            // Softens pitch halfway toward the starting pitch instead of copying it.
            pitch = Mathf.Lerp(rigReplacer.eulerAngles.x, originRotation.x, 0.5f);

            // Euler angles wrap at 360, so a pitch on the other side of 0 from the start is moved
            // by 360 to blend on the short side; 10 and 350 give 0 (360), not 180, either way round.
            if (rigReplacer.eulerAngles.x < 180 && originRotation.x > 180)
            {
                pitch = Mathf.Lerp(rigReplacer.eulerAngles.x + 360, originRotation.x, 0.5f);
            }
            else if (rigReplacer.eulerAngles.x > 180 && originRotation.x < 180)
            {
                pitch = Mathf.Lerp(rigReplacer.eulerAngles.x - 360, originRotation.x, 0.5f);
            }

            transform.rotation = Quaternion.Euler(pitch, rigReplacer.eulerAngles.y, rigReplacer.eulerAngles.z);
        }
    }
}
