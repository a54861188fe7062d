using UnityEngine;

/// <summary>
/// Base of every state of the state machines. A state is a component on the machine's object:
/// Enter adds its listeners and Exit removes them; Play and LatePlay run each frame from
/// StateMachine.
/// </summary>
public class State : MonoBehaviour
{
    public virtual void Enter()
    {
        AddListeners();
    }

    public virtual void Exit()
    {
        RemoveListeners();
    }

    public virtual void Play()
    {
    }

    public virtual void LatePlay()
    {
    }

    protected virtual void AddListeners()
    {
    }

    protected virtual void RemoveListeners()
    {
    }
}
