/*
 * Base class for game behaviours. Unity's OnDestroy is routed to the virtual dealloc, where
 * subclasses release their state. updateBehaviour and fixedUpdateBehaviour are empty hooks that
 * callers drive, not Unity. Helpers run those hooks on every BaseBehaviour of an object and
 * register the object with GameFacade.
 */
using UnityEngine;

public class BaseBehaviour : MonoBehaviour, IDealloc {
	
	public virtual void dealloc() {
		
	}
		
	public virtual void Start() {
		
	}
	
	public virtual void Awake() {
		
	}
	
	/// <summary>
	/// OnDestroy itself is not virtual. Subclasses override dealloc instead and call base.dealloc.
	/// </summary>
	public void OnDestroy() {
		dealloc();
	}
	
	
	public virtual void updateBehaviour() {
		
	}
	
	public virtual void fixedUpdateBehaviour() {
		
	}
	
	/// <summary>
	/// Hooks run in the order GetComponents returns the components, including this one if it sits
	/// on unit.
	/// </summary>
	protected void updateBehavioursForObject(GameObject unit) {
		var arrayBehaviours = unit.GetComponents<BaseBehaviour>();
		foreach (var behaviour in arrayBehaviours) {
		  behaviour.updateBehaviour();
		}
	}
	
	protected void fixedUpdateBehavioursForObject(GameObject unit) {
		var arrayBehaviours = unit.GetComponents<BaseBehaviour>();
		foreach (var behaviour in arrayBehaviours) {
		  behaviour.fixedUpdateBehaviour();
		}
	}
	
	protected bool registerBehaviour() {
		return GameFacade.instance.registerBehaviour(gameObject);
	}
	
	protected void unregisterBehaviour() {
		GameFacade.instance.unregisterBehaviour(gameObject);
	}
			
}
