/*
 * Runs one State component at a time on this GameObject, with Update and LateUpdate forwarding to
 * the current state's Play and LatePlay. ChangeState exits the current state, stores its type
 * name, then gets or adds the new state component and enters it. PreviousState switches back by
 * that stored name.
 */
using UnityEngine;

public class StateMachine : MonoBehaviour
{
    #region Member Variables

    protected State currentState;

    string previousState;

    #endregion

    #region Methods

    public virtual State CurrentState { get { return currentState; } }

    protected void Update()
    {
        if (currentState) currentState.Play();    
    }

    protected void LateUpdate()
    {
        if (currentState) currentState.LatePlay();
    }

    public virtual State GetState<T>() where T : State
    {
        var state = this.GetComponent<T>();

        // Adds the component on first use, so a state does not need to exist on the object
        // beforehand.
        if (state == null) state = this.gameObject.AddComponent<T>();

        return state;
    }

    public virtual State GetState(string stateName)
    {
        var state = GetComponent(stateName) as State;

        if (state == null) state = gameObject.AddComponent(System.Type.GetType(stateName)) as State;

        return state;
    }

    public virtual void ChangeState<T>() where T : State
    {
        if (currentState != null)
        {
            currentState.Exit();

            previousState = currentState.GetType().ToString();
        }

        currentState = GetState<T>();

        if (currentState != null) currentState.Enter();
    }

    public virtual void PreviousState()
    {
        if (string.IsNullOrEmpty(previousState)) return;

        if (currentState != null) currentState.Exit();

        // Saved before it is overwritten so the two states swap places; calling PreviousState
        // twice returns to the starting state.
        var lastState = previousState;

        previousState = currentState.GetType().ToString();
        currentState = GetState(lastState);

        if (currentState != null) currentState.Enter();
    }

    #endregion
}
