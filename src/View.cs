/*
 * Generic base for components that display one Data record: assigning Data unsubscribes from the
 * old record and raises its Removed, then subscribes to the new one and raises its Added.
 * Subclasses override onAdded, onChanged and onRemoved to react, and several views may listen to
 * the same record.
 */
using UnityEngine;

public abstract class View<T> : MonoBehaviour where T : Data
{
	public T Data
	{
		get
		{
			return data;
		}
		set
		{
			update(value);
		}
	}

	private T data;
	
	private void update(T data)
	{
		// no change...
		if (this.data == data) return;
		
		// unbind changes...
		if (this.data != null)
		{
			// Listeners are dropped before Removed, so only other subscribers hear it, not this
			// view.
			this.removeListeners();
			this.data.Removed();
		}
		
		this.data = data;
		
		// removed...
		if (this.data == null)
		{
			return;
		}
		
		// bind changes...
		this.addListeners();

		this.data.Added();
	}
	
	private void addListeners()
	{
		this.data.OnAdded += this.onAdded;
		this.data.OnChanged += this.onChanged;
		this.data.OnRemoved += this.onRemoved;
	}
	
	private void removeListeners()
	{
		this.data.OnAdded -= this.onAdded;
		this.data.OnChanged -= this.onChanged;
		this.data.OnRemoved -= this.onRemoved;
	}
	
	/// <summary>
	/// Unsubscribes without raising Removed; subclasses that override this must call base.
	/// </summary>
	protected virtual void OnDestroy()
	{
		if (this.data != null)
		{
			this.removeListeners();
		}
	}
	
	protected virtual void onAdded(Data data)
	{
		//	Intentionally Empty...
	}
	
	protected virtual void onChanged(Data data)
	{
		//	Intentionally Empty...
	}
	
	protected virtual void onRemoved(Data data)
	{
		//	Intentionally Empty...
	}
}
