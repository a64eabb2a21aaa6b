/*
 * Mirrors three inspector flags into the GeneralState, AttackRangeType and StopAction parameters
 * of the character and bow animators every frame. An unassigned animator is skipped, so both
 * animators play the same draw, aim and fire states.
 */
using UnityEngine;

public class BowActionBehaviour : MonoBehaviour
{
    public Animator TheCharacter;
    public Animator TheBow;
    public bool DrawBow;
    public bool Aim;
    public bool Fire;

    private void SetInteger(string _name, int _value)
    {
        if (TheCharacter != null)
            TheCharacter.SetInteger(_name, _value);

        if (TheBow != null)
            TheBow.SetInteger(_name, _value);
    }

    private void SetBool(string _name, bool _value)
    {
        if (TheCharacter != null)
            TheCharacter.SetBool(_name, _value);

        if (TheBow != null)
            TheBow.SetBool(_name, _value);
    }

    private void SetGeneralState(int _state)
    {
        SetInteger("GeneralState", _state);
    }

    private void SetAttackRangeType(int _state)
    {
        SetInteger("AttackRangeType", _state);
    }

    private void SetStopAction(bool _value)
    {
        SetBool("StopAction", _value);
    }

    private void Update()
    {
        if (DrawBow == true)
        {
            SetGeneralState(7);

            SetStopAction(!Aim);

            // With the bow drawn, StopAction is true unless aiming. Aiming sets AttackRangeType 1,
            // and Fire overwrites it with 2 in the same frame, so Fire has effect only while Aim
            // is set.
            if (Aim == true)
            {
                SetAttackRangeType(1);

                if (Fire == true)
                {
                    SetAttackRangeType(2);
                }
            }
            else
            {
                SetAttackRangeType(0);
            }
        }
        else
        {
            SetAttackRangeType(0);
            SetGeneralState(0);
            SetStopAction(true);
        }
    }
}
