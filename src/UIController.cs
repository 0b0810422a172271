/*
 * A held on-screen button whose input rises toward 1 at sensitivity per second while pressed and
 * falls back when released, always kept within 0..1.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public float input;
    public float sensitivity = 5;

    private bool pressing;

    public void OnPointerDown(PointerEventData eventData)
    {
        pressing = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressing = false;
    }

    void Update()
    {
        if (pressing)
        {
            // With sensitivity 5, full input is reached 0.2 seconds after the press, and release
            // takes as long to reach 0.
            input += Time.deltaTime * sensitivity;
        }
        else if(input > 0.0f)
        {
            input -= Time.deltaTime * sensitivity;
        }

        if(input < 0.0f)
        {
            input = 0.0f;
        }
        if(input > 1.0f)
        {
            input = 1.0f;
        }
    }
}
