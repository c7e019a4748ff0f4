//Used by others to do calculation
public abstract class BaseComponent 
{
	public abstract void Update ();
	public abstract void FixedUpdate();
}
