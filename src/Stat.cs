/// <summary>
/// One statistic: the value reached in the current game and the lifetime total. Listeners get both
/// on every change.
/// </summary>
public class Stat
{
	public delegate void ChangeLister(float current, float total);
	protected ChangeLister changeListeners;

	public float currentGameValue { get; private set; }
	public float totalValue { get; private set; }

	public Stat(float totalValue)
	{
		this.totalValue = totalValue;
	}

	public void increase(float v)
	{
		currentGameValue += v;
		totalValue += v;
		Notify();
	}

	public void SetTotal(float v)
	{
		totalValue = v;
		Notify();
	}

	/// <summary>
	/// Starts a new game; the total is kept and listeners are not called.
	/// </summary>
	public void ResetGameValue()
	{
		currentGameValue = 0;
	}

	public void addListener(ChangeLister l)
	{
		changeListeners += l;
	}

	public void removeListener(ChangeLister l)
	{
		changeListeners -= l;
	}

	void Notify()
	{
		if (changeListeners != null)
			changeListeners(currentGameValue, totalValue);
	}
}
