/*
 * Static wrappers over the named input buttons "Laser", the primary fire, and "Jump": the Down and
 * Up forms are true only on the frame the state changes, and the plain forms while the button is
 * held.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{

    const string LASER_INPUTID = "Laser"; //this is the primary fire
    const string JUMP_INPUTID = "Jump";

    public static bool GetShootButtonDown()
    {
        return Input.GetButtonDown(LASER_INPUTID);
    }

    public static bool GetShootButtonUp()
    {
        return Input.GetButtonUp(LASER_INPUTID);
    }

    public static bool GetShootButton()
    {
        return Input.GetButton(LASER_INPUTID);
    }

    public static bool GetJumpButtonDown()
    {
        return Input.GetButtonDown(JUMP_INPUTID);
    }

    public static bool GetJumpButtonUp()
    {
        return Input.GetButtonUp(JUMP_INPUTID);
    }

    public static bool GetJumpButton()
    {
        return Input.GetButton(JUMP_INPUTID);
    }
}
