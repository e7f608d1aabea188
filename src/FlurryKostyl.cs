/*
 * Sends configured event names through LANRIDORFlurry whenever the attached button is clicked,
 * filtered by each entry's condition.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent(typeof(Button))]
public class FlurryKostyl : MonoBehaviour 
{
    public enum CallCondition
    {
        Always,
        ObjActive,
    }

    [System.Serializable]
    public class CallEvent
    {
        public string evtName;
        public CallCondition condition;
        public Object obj1;
    }

    public List<CallEvent> callEvents = new List<CallEvent>() { new CallEvent() };

	void Awake()
	{
        GetComponent<Button>().onClick.AddListener(() =>
        {
            CallEvents();
        });	
	}

    private void CallEvents()
    {
        callEvents.ForEach(evt =>
        {
            // ObjActive entries are skipped unless obj1 is a GameObject that is active in the
            // hierarchy; Always entries are always sent.
            if(evt.condition == CallCondition.ObjActive && (evt.obj1 == null || !(evt.obj1 is GameObject) || !(evt.obj1 as GameObject).activeInHierarchy))
            {
                return;
            }

            Debug.Log("FlurryKostyl: " + evt.evtName);

            LANRIDORFlurry.Instance.pSetEventStr(evt.evtName);
        });
    }
}
