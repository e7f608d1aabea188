/*
 * Turns pointer drags on a UI panel into a per-frame vector. The event handlers add up pixel
 * movement, and Update scales the total by screen height and then clears it.
 */
using UnityEngine;

public class ControlsPanel : MonoBehaviour
{
    static private ControlsPanel instance;
    public Vector3 currentVector = Vector3.zero;
    public float multiplier = 5.0f;
    public Transform moveTarget;
    public Transform moveTargetX;
    private Vector2 deltaVector2;
    private Vector2 lastPoint;
    public bool active { get; private set; }

    static public ControlsPanel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ControlsPanel>();
            }
            return instance;
        }
    }

    public void PointerDown(UnityEngine.EventSystems.BaseEventData eventData)
    {
        var ped = eventData as UnityEngine.EventSystems.PointerEventData;
        lastPoint = ped.position;
        active = true;
    }

    public void Drag(UnityEngine.EventSystems.BaseEventData eventData)
    {
        var ped = eventData as UnityEngine.EventSystems.PointerEventData;
        // Previous minus current, so dragging right or up gives negative components.
        deltaVector2 += (lastPoint - ped.position);
        lastPoint = ped.position;
        active = true;
    }
    public void PointerExit(UnityEngine.EventSystems.BaseEventData eventData)
    {
        active = false;
        currentVector = Vector3.zero;
    }

    public void Update()
    {
        // Height-normalized: a 100 px drag on a 1000 px screen with multiplier 5 gives 0.5. A
        // frame with no drag gives zero.
        currentVector = multiplier * deltaVector2 / Screen.height;
        deltaVector2 = Vector2.zero;
    }
}
