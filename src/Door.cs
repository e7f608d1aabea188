/*
 * Swings a door's parent about the Y axis when an object on the TriggerCollider layer enters,
 * holds it open while that object stays, then swings it back. A state machine in Update steps the
 * rotation each frame, and timeMark records when the current phase began.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public bool cureForDoors;
    [RangeAttribute(30f, 120f)]
    public float openingAngle = 90;
    public float openingTime = 1;
    public float timeMark = 0;
    float initialAngle;

    private Vector3 axis = Vector3.zero;

    private enum DoorState { Open, Closed, Opening, Closing, Freezed };

    private DoorState state = DoorState.Closed;

    private Transform parent;

    void Start()
    {
        parent = transform.parent;
        initialAngle = parent.rotation.eulerAngles.y;
    }

    static private float GetAngleDelta(float totalAngle, float totalTime)
    {
        // Per-frame step: 90 degrees over 1 second at 0.02 s frames gives 1.8 degrees.
        return totalAngle / (totalTime / Time.deltaTime);
    }

    void Update()
    {
        var delta = axis * GetAngleDelta(openingAngle, openingTime);

        switch (state)
        {
            case DoorState.Opening:
                parent.rotation = Quaternion.Euler(parent.rotation.eulerAngles + delta);
                if (Time.time - timeMark >= openingTime)
                {
                    // Reversing the axis makes Closing turn back the way the door opened.
                    axis *= -1;
                    state = DoorState.Open;
                    timeMark = Time.time;
                }
                break;
            case DoorState.Closing:
                parent.rotation = Quaternion.Euler(parent.rotation.eulerAngles + delta);
                if (Time.time - timeMark >= openingTime)
                {
                    state = DoorState.Closed;
                    // Snaps to the starting yaw to drop drift from the summed frame steps; X and Z
                    // are set to zero.
                    parent.rotation = Quaternion.Euler(0, initialAngle, 0);
                }
                break;
            case DoorState.Open:

                if (Time.time - timeMark >= openingTime)
                {
                    state = DoorState.Closing;
                    timeMark = Time.time;
                }
                break;
            default:
                break;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("TriggerCollider") && state == DoorState.Closed)
        {
            // The sign of the dot product picks up or down, choosing the swing direction from the
            // entrant's facing; a dot of exactly zero gives no rotation.
            axis = (Vector3.up * Vector3.Dot(other.transform.forward, parent.right)).normalized;
            state = DoorState.Opening;
            timeMark = Time.time;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("TriggerCollider") && state == DoorState.Open)
        {
            // Refreshing the mark keeps the Open timer from running out while something stays in
            // the trigger.
            timeMark = Time.time;
        }
    }
}
