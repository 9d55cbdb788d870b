/*
 * Forwards pointer enter and exit events from the UI event system to UnityEvents set in the
 * inspector, so hovering a UI element can start and stop any configured behaviour, such as the
 * friend button's hover state.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;


public class holdableButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public UnityEvent eventToExecuteOnEnter;
    public UnityEvent eventToExecuteOnExit;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventToExecuteOnEnter != null)
        {
            eventToExecuteOnEnter.Invoke();
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (eventToExecuteOnExit != null)
        {
            eventToExecuteOnExit.Invoke();
        }
    }
}
