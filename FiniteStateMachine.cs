/*
 * Holds one current State and forwards Unity's Update, FixedUpdate, trigger and collision
 * callbacks to it; SetState runs ExitState on the old state before EnterState on the new one.
 */
using UnityEngine;

public class FiniteStateMachine : MonoBehaviour
{
	
	/// <summary>
	/// locked is not read here; MyBaseState.Update returns early while it is set.
	/// </summary>
	public bool locked;
	State currentState = null;
    /// <summary>
    /// Liga o fsm
    /// </summary>
    public void SetState(State state)
    {
        // On the first SetState there is no previous state, so only EnterState runs.
        if (currentState != null)
        {
            currentState.ExitState(state);
        }

        // Assigning before EnterState means GetCurrentState already returns the new state while it
        // initializes.
        currentState = state;
        currentState.EnterState(this);
    }
    
	public State GetCurrentState(){
        return currentState;
    }

    // proxy de possíveis metodos
    public void Update(){
        // Every forwarder does nothing until the first SetState.
        if (currentState != null){
            currentState.Update();
        }
    }

    public void FixedUpdate(){
        if (currentState != null) {
            currentState.FixedUpdate();
        }
    }

    public void OnTriggerEnter(Collider other) {
        if (currentState != null) {
            currentState.OnTriggerEnter(other);
        }
    }

    public void OnTriggerExit(Collider other) {
        if (currentState != null) {
            currentState.OnTriggerExit(other);
        }
    }

    public void OnTriggerStay(Collider other) {
        if (currentState != null) {
            currentState.OnTriggerStay(other);
        }
    }

    public void OnCollisionEnter(Collision other){
        if (currentState != null){
            currentState.OnCollisionEnter(other);
        }
    }

    public void OnCollisionStay(Collision other){
        if (currentState != null){
            currentState.OnCollisionStay(other);
        }
    }

    public void OnCollisionExit(Collision other){
        if (currentState != null){
            currentState.OnCollisionExit(other);
        }
    }
}
