/*
 * Wires the on-screen touch buttons to the player controller at startup by adding entries to the
 * EventTrigger on this object or the nearest parent that has one. Which entries are added depends
 * on the GameObject's name. "R" sends 1 on press and 0 on release, "L" sends -1 on press and 0 on
 * release, and "Jump" calls the jump handler on press only. Any other name adds nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AddEventTriggerToPhysicalControls : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The lambdas below capture this local, so they keep the controller the singleton held at
        // Start even if the singleton's field changes later.
        PlayerController2D PlayerController2D = SingletonRefrencee.Instance.PlayerController2D;
        if (this.gameObject.name == "R")
        {
            //pointer down
            EventTrigger trigger1 = GetComponentInParent<EventTrigger>();
            EventTrigger.Entry entry1 = new EventTrigger.Entry();
            entry1.eventID = EventTriggerType.PointerDown;
            entry1.callback.AddListener( (eventData) => { PlayerController2D.PhysicalInputValuesFunction(1); });
            trigger1.triggers.Add(entry1);
            //pointer up
            EventTrigger trigger2 = GetComponentInParent<EventTrigger>();
            EventTrigger.Entry entry2 = new EventTrigger.Entry();
            entry2.eventID = EventTriggerType.PointerUp;
            // Releasing either R or L passes the same value, 0.
            entry2.callback.AddListener((eventData) => { PlayerController2D.PhysicalInputValuesFunction(0); });
            trigger2.triggers.Add(entry2);
        }
        else if (this.gameObject.name == "L")
        {
            //pointer down
            EventTrigger trigger3 = GetComponentInParent<EventTrigger>();
            EventTrigger.Entry entry3 = new EventTrigger.Entry();
            entry3.eventID = EventTriggerType.PointerDown;
            entry3.callback.AddListener((eventData) => { PlayerController2D.PhysicalInputValuesFunction(-1); });
            trigger3.triggers.Add(entry3);
            //pointer up
            EventTrigger trigger4 = GetComponentInParent<EventTrigger>();
            EventTrigger.Entry entry4 = new EventTrigger.Entry();
            entry4.eventID = EventTriggerType.PointerUp;
            entry4.callback.AddListener((eventData) => { PlayerController2D.PhysicalInputValuesFunction(0); });
            trigger4.triggers.Add(entry4);
        }
        else if (this.gameObject.name == "Jump")
        {
            // Only PointerDown is registered for Jump, so releasing the button triggers nothing.
            EventTrigger trigger5 = GetComponentInParent<EventTrigger>();
            EventTrigger.Entry entry5 = new EventTrigger.Entry();
            entry5.eventID = EventTriggerType.PointerDown;
            entry5.callback.AddListener((eventData) => { PlayerController2D.PhysicalInputJump(); });
            trigger5.triggers.Add(entry5);
        }
    }


}
