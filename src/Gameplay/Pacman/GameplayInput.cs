using UnityEngine;

// Reads the player's swipes (a mouse/touch drag, or the arrow keys) and posts each one as an INPUT_DONE event
public class GameplayInput : MonoBehaviour
{
    public enum InputTypes
    {
        NULL = 0,
        SWIPE_RIGHT,
        SWIPE_LEFT,
        SWIPE_UP,
        SWIPE_DOWN
    }

    // a drag shorter than this part of the screen width is a tap, not a swipe
    private const float SWIPE_MIN_DISTANCE_SCREEN_PERCENT = 0.03f;

    private bool m_bTouchDown = false;
    private Vector2 m_vTouchStartPosition = Vector2.zero;

    public static bool IsInputSwipe(InputTypes eInputType)
    {
        return eInputType == InputTypes.SWIPE_RIGHT || eInputType == InputTypes.SWIPE_LEFT
            || eInputType == InputTypes.SWIPE_UP || eInputType == InputTypes.SWIPE_DOWN;
    }

    public void MyStart()
    {
        m_bTouchDown = false;
        m_vTouchStartPosition = Vector2.zero;
    }

    // Every frame, pause included: a swipe made during READY is cached for the start
    public void MyUpdate()
    {
        if (Input.GetMouseButtonDown(0))
        {
            m_bTouchDown = true;
            m_vTouchStartPosition = Input.mousePosition;
        }

        if (m_bTouchDown && Input.GetMouseButtonUp(0))
        {
            m_bTouchDown = false;
            SendInput(GetSwipe(Input.mousePosition));
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
            SendInput(InputTypes.SWIPE_RIGHT);
        if (Input.GetKeyDown(KeyCode.LeftArrow))
            SendInput(InputTypes.SWIPE_LEFT);
        if (Input.GetKeyDown(KeyCode.UpArrow))
            SendInput(InputTypes.SWIPE_UP);
        if (Input.GetKeyDown(KeyCode.DownArrow))
            SendInput(InputTypes.SWIPE_DOWN);
    }

    // While playing: a finger that keeps dragging steers again without being lifted
    public void MyLateUpdate()
    {
        if (m_bTouchDown && Input.GetMouseButton(0))
        {
            InputTypes eSwipe = GetSwipe(Input.mousePosition);
            if (eSwipe != InputTypes.NULL)
            {
                m_vTouchStartPosition = Input.mousePosition;
                SendInput(eSwipe);
            }
        }
    }

    // the direction of the larger axis of the drag, if the drag is long enough
    private InputTypes GetSwipe(Vector2 vTouchEndPosition)
    {
        Vector2 vDrag = vTouchEndPosition - m_vTouchStartPosition;
        float fMinDistance = Screen.width * SWIPE_MIN_DISTANCE_SCREEN_PERCENT;

        if (Mathf.Abs(vDrag.x) < fMinDistance && Mathf.Abs(vDrag.y) < fMinDistance)
        {
            return InputTypes.NULL;
        }

        if (Mathf.Abs(vDrag.x) >= Mathf.Abs(vDrag.y))
        {
            return (vDrag.x > 0.0f) ? InputTypes.SWIPE_RIGHT : InputTypes.SWIPE_LEFT;
        }
        return (vDrag.y > 0.0f) ? InputTypes.SWIPE_UP : InputTypes.SWIPE_DOWN;
    }

    private void SendInput(InputTypes eInputType)
    {
        if (eInputType == InputTypes.NULL)
        {
            return;
        }

        EventData pEventData = new EventData();
        pEventData.valueInt = (int)eInputType;
        LogicEventManager.TriggerEvent(LogicEventManager.GetEventName(ELogicEventType.INPUT_DONE), ref pEventData);
    }
}
