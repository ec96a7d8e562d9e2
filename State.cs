using UnityEngine;

/// <summary>
/// Classe base de estado
/// </summary>
public class State
{
    protected FiniteStateMachine fsm;
    
    
    /// <summary>
    /// Chama quando entra no estado
    /// </summary>
    public virtual void EnterState(FiniteStateMachine fsm)
    {
        // Overrides must call base so fsm is set before it is used.
        this.fsm = fsm;
    }
    /// <summary>
    /// Chamada quando um update ocorre
    /// </summary>
    public virtual void Update() { }
    /// <summary>
    /// Chamada quando um fixedupdate ocorre
    /// </summary>
	public virtual void FixedUpdate() { }
    /// <summary>
    /// Chamada quando sai do estado
    /// </summary>
    public virtual void ExitState(State newState) { }

    /// <summary>
    /// All hooks are empty, so a state overrides only those it needs.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other) { }

    public virtual void OnTriggerExit(Collider other) { }
    public virtual void OnTriggerStay(Collider other) { }

    public virtual void OnCollisionEnter(Collision other) { }

    public virtual void OnCollisionStay(Collision other) { }

    public virtual void OnCollisionExit(Collision other) { }
}
