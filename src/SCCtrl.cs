/*
 * Forwards begin-drag, drag and end-drag events from this element to the ScrollRect on the object
 * named "Scroll View", so dragging here scrolls that view; the object is looked up again on every
 * event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class SCCtrl : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public void OnBeginDrag(PointerEventData data)  //开始移动的方法，EventData参数
    {
        GameObject.Find("Scroll View").GetComponent<ScrollRect>().OnBeginDrag(data);
    }

    public void OnDrag(PointerEventData data)
    {
        GameObject.Find("Scroll View").GetComponent<ScrollRect>().OnDrag(data);
    }

    public void OnEndDrag(PointerEventData data)
    {
        GameObject.Find("Scroll View").GetComponent<ScrollRect>().OnEndDrag(data);
    }
}
