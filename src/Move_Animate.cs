/*
 * Slides an object back and forth along its local x axis, then hides it. The object named "right"
 * first moves +0.02 per frame and any other object -0.02. ToBack flips between Move_First and Back
 * every 0.5 s for six ticks; ToFinish then waits another 0.5 s and switches to Finish, where
 * Update disables the renderer.
 */
using UnityEngine;
using System.Collections;

public class Move_Animate : MonoBehaviour
{
    private enum State
    {
        Move_First, Back, Finish
    }

    private State _State;

    bool IsRight;
    Vector3 Cur_pos;

    float speed;

    /// <summary>
    /// Direction flips left; ToBack counts it down.
    /// </summary>
    int time_of_repeat;

    // Use this for initialization
    void Start()
    {
        time_of_repeat = 6;

        _State = State.Move_First;

        Cur_pos = transform.position;

        if (gameObject.name == "right")
        {
            IsRight = true;
            speed = 0.02f;
        }
        else
        {
            IsRight = false;
            speed = -0.02f;
        }

        StartCoroutine(ToBack());
    }

    // Update is called once per frame
    void Update()
    {

        switch (_State)
        {
            case State.Move_First:
                {
                        transform.Translate(speed, 0, 0);
                } break;
            case State.Back:
                {
                        transform.Translate(-speed, 0, 0);
               } break;
            // Finish disables the renderer on every frame, while the object itself stays active.
            case State.Finish:
                {
                    gameObject.renderer.enabled = false;
                } break;
        }


    }

    /// <summary>
    /// Each call waits 0.5 s, counts down and starts the next call before flipping the state.
    /// Starting from 6, that gives six flips, ending back in Move_First before ToFinish takes over.
    /// </summary>
    IEnumerator ToBack()
    {
        yield return new WaitForSeconds(0.5f);
        time_of_repeat--;
        if (time_of_repeat <= 0)
            StartCoroutine(ToFinish());
        else
            StartCoroutine(ToBack());

        switch (_State)
        {
            case State.Back:
                _State = State.Move_First; break;
            case State.Move_First:
                _State = State.Back; break;
        }
    }

    IEnumerator ToFinish()
    {
        yield return new WaitForSeconds(0.5f);
        _State = State.Finish;
    }
}
