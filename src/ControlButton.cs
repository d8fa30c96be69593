/*
 * Turns touches on two on-screen steering buttons into a steering value for GUIControl. Each
 * frame, touch raycasts every new or stationary touch from the camera on the GUIControl3DText
 * object. It records which button was hit in the static fields cur and isButtonDown, which all
 * instances share. While a button is held, the value ramps with hold time and is signed by side;
 * it returns to 0 when no touch remains.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ControlButton : MonoBehaviour
{
    public ControlButtonType controlButtonType;
    public GUIControl guiControl;
    public static bool isButtonDown;

    public static ControlButtonType cur;

    public enum ControlButtonType
    {
        left,
        right
    }

    private float buttonDownTime;
    RaycastHit hit;
    Ray ray;

    EventSystem eventSystem;

    void Start()
    {
        if (guiControl == null)
            guiControl = FindObjectOfType<GUIControl>();

    }

    /// <summary>
    /// A mouse press starts the hold timer but leaves cur at the side last touched.
    /// </summary>
    public void OnMouseDown()
    {
        isButtonDown = true;
        buttonDownTime = Time.time;
    }

    void TouchHelper(Vector2 pos)
    {
        Ray ray = GameObject.Find("GUIControl3DText").camera.ScreenPointToRay(pos);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider.gameObject.name == "controlButtonLeft")
            {
                cur = ControlButtonType.left;
                isButtonDown = true;
            }
            if (hit.collider.gameObject.name == "controlButtonRight")
            {
                cur = ControlButtonType.right;
                isButtonDown = true;
            }
        }
    }

    void touch()
    {
        // Only Began resets the hold timer; Stationary re-checks which button is under the finger
        // without resetting it, and moving touches are not re-checked.
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.touches[i];
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    buttonDownTime = Time.time;
                    TouchHelper(touch.position);
                    break;
                case TouchPhase.Stationary:
                    TouchHelper(touch.position);
                    break;
            }
        }
        // With no touches at all, the button counts as released and steering goes back to zero.
        if (Input.touchCount == 0)
        {
            isButtonDown = false;
            guiControl.SetTouchInput(0f);
        }

        if (isButtonDown)
        {
            // For the first second the output is the seconds held, signed by side (for example,
            // 0.4 s on the left gives -0.4); after one second it stays at a full 1 or -1.
            if (Time.time - buttonDownTime > 1f)
            {
                // button is pressed for a certain time: do something!
                if (cur == ControlButtonType.right)
                    guiControl.SetTouchInput(1f);
                if (cur == ControlButtonType.left)
                    guiControl.SetTouchInput(-1f);
            }
            else
            {
                // button is pressed: do something!
                if (cur == ControlButtonType.right)
                    guiControl.SetTouchInput(Time.time - buttonDownTime);
                if (cur == ControlButtonType.left)
                    guiControl.SetTouchInput(-(Time.time - buttonDownTime));
            }
        }
    }

    void Update()
    {
        touch();
    }
}
