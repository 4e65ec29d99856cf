/*
 * Relays the pointer down, drag and up events it receives to EventMgr under fixed event names,
 * with the BaseEventData as payload, so listeners subscribe by those names.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GameControllPad : MonoBehaviour
{
    public void OnPointerDown(BaseEventData eventData)
    {
        EventMgr.Emit("GameControllPad_Down", eventData);
    }
    public void OnDrag(BaseEventData eventData)
    {
        EventMgr.Emit("GameControllPad_Drag", eventData);
    }
    public void OnPointerUp(BaseEventData eventData)
    {
        EventMgr.Emit("GameControllPad_Up", eventData);
    }

}
