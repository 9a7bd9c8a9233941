/*
 * Base for interactable objects: caches the SpriteRenderer in Awake and requires Interact, while
 * Interacted and the glow hooks, empty here, may be overridden.
 */
using UnityEngine;

public abstract class InteractableObject : MonoBehaviour
{
	protected bool interacted;
	public int ID;
	protected SpriteRenderer sRenderer;

	/// <summary>
	/// Subclasses override the setter so that loading a saved value also updates visuals.
	/// </summary>
	public virtual bool Interacted { get { return this.interacted; } set { this.interacted = value; } }

	protected virtual void Awake()
	{
		this.sRenderer = this.GetComponent<SpriteRenderer>();
	}
	
	void Start()
	{
		
	}

	public abstract void Interact();

	#region Outline

	public virtual void Glow()
	{
		return;
	}

	public virtual void Unglow()
	{
		return;
	}

	#endregion
}
