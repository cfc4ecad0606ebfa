/*
 * Polls Unity input once per CheckForInput call and keeps the result in three flags read through
 * properties: a press this frame, a release this frame, and a press that began over a selected UI
 * object. The device chosen in the constructor decides whether the left mouse button or the first
 * touch is read. The flags keep their values until the next CheckForInput, so a caller polls it
 * each frame before reading them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputController
{
    public enum Devices { MOUSE, TOUCH }
    private bool _inputDown;
    private bool _inputUp;
    private bool _inputOnGUI;
    private Devices _device;

    public InputController(Devices device)
    {
        _device = device;
    }

    public void CheckForInput()
    {
        switch(_device)
        {
            // The default branch is reached only by a value cast from outside the enum.
            case Devices.MOUSE:
                CheckMouse();
                break;
            case Devices.TOUCH:
                CheckTouch();
                break;
            default:
                Debug.LogError("Device number not recognised: " + _device);
                break;
        }
    }

    private void CheckMouse()
    {
        _inputUp = Input.GetMouseButtonUp(0);
        _inputDown = Input.GetMouseButtonDown(0);

        // All three must hold: the button went down this frame, the pointer is over a UI object,
        // and the EventSystem has a selected object (a GameObject counts as true when it exists).
        _inputOnGUI = Input.GetMouseButtonDown(0) && EventSystem.current.IsPointerOverGameObject() && EventSystem.current.currentSelectedGameObject;
    }

    private void CheckTouch()
    {
        // Only touch index 0 is read and other fingers are ignored; with no touches every flag
        // resets, so a value from an earlier frame doesn't linger.
        if (Input.touchCount > 0)
        {
            // The fingerId is passed to IsPointerOverGameObject so the UI test checks this touch
            // rather than the mouse pointer.
            int pointerID = Input.GetTouch(0).fingerId;
            _inputUp = Input.GetTouch(0).phase == TouchPhase.Ended;
            _inputDown = Input.GetTouch(0).phase == TouchPhase.Began;
            _inputOnGUI = (Input.GetTouch(0).phase == TouchPhase.Began) && EventSystem.current.IsPointerOverGameObject(pointerID) && EventSystem.current.currentSelectedGameObject;
        }
        else
        {
            _inputUp = false;
            _inputDown = false;
            _inputOnGUI = false;
        }
    }

    /// <summary>
    /// Read straight from Input, independent of CheckForInput and of the chosen device.
    /// </summary>
    public bool isEscape()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            return true;
        }
        return false;
    }

    public bool inputDown
    {
        get
        {
            return _inputDown;
        }
    }

    public bool inputOnGUI
    {
        get
        {
            return _inputOnGUI;
        }
    }

    public bool inputUp
    {
        get
        {
            return _inputUp;
        }
    }
}
