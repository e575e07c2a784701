/*
 * Abstract serializable base for records with an Id and Created/Modified numbers, carrying three
 * lifecycle callbacks that views subscribe to. The callbacks are NonSerialized, so subscribers are
 * not written out with the record.
 */
using System;

[Serializable]
public abstract class Data
{
	[NonSerialized]
	public Action<Data> OnAdded;
	[NonSerialized]
	public Action<Data> OnChanged;
	[NonSerialized]
	public Action<Data> OnRemoved;
	
	public string Id = string.Empty;
	public double Created;
	public double Modified;
	
	/// <summary>
	/// Each raiser does nothing when nobody is subscribed.
	/// </summary>
	public void Added()
	{
		if (OnAdded != null)
		{
			OnAdded(this);
		}
	}
	
	public void Changed()
	{
		if (OnChanged != null)
		{
			OnChanged(this);
		}
	}
	
	public void Removed()
	{
		if (OnRemoved != null)
		{
			OnRemoved(this);
		}
	}

	public override string ToString()
	{
		return string.Format("Id: {0}, Created: {1}, Modified: {2}",
			this.Id,
			this.Created.ToDateTime(),
			this.Modified.ToDateTime()
		);
	}
}
