/*
 * Counts the game-over cash label up from 0 to the earned amount, then on to earned plus
 * completion bonus. The bonus shows as "+N" during the second phase and is cleared when done. Each
 * frame subtracts the frame time from a timer, and TickUp adds one per elapsed step.
 */
using UnityEngine;

public class GameOverCashAnimator : MonoBehaviour
{
	const float UPDATE_DELAY = 0.005f;
	
	public UILabel labelCash;
	public UILabel labelCompletionCash;
	public UILabel labelDescription;
	
	int challengeCash;
	int currentCash;
	int completionBonus;
	float timerToUpdate;
	float tickUpTime;
	
	void Start()
	{
		labelCash.text = "0";
		labelCompletionCash.text = string.Empty;
		tickUpTime = 1f;
	}
	
	void Update()
	{
		if(currentCash < challengeCash)
		{
			timerToUpdate -= Time.deltaTime;
			TickUp(challengeCash);
			if(currentCash == challengeCash && completionBonus != 0)
				labelCompletionCash.text = "+" + completionBonus;
		}
		else if(currentCash < challengeCash + completionBonus)
		{
			timerToUpdate -= Time.deltaTime;
			TickUp(challengeCash + completionBonus);
			labelCompletionCash.text = "+" + completionBonus;
		}
		else
		{
			labelCompletionCash.text = string.Empty;
		}
	}
	
	void TickUp(int targetCash)
	{
		// Several increments can happen in one frame when the step is shorter than the frame time.
		while(timerToUpdate < 0f && tickUpTime > 0f && currentCash < targetCash)
		{
			currentCash = Mathf.Min(currentCash + 1, targetCash);
			timerToUpdate += tickUpTime;
		}
		// The step is 0.5 s divided by the remaining gap, clamped to 0.005–0.2 s. A gap of 100
		// gives 0.005 s; a gap of 2 gives 0.25, clamped to 0.2. A zero gap divides to infinity and
		// clamps to 0.2.
		tickUpTime = Mathf.Clamp(0.5f / (targetCash - currentCash), UPDATE_DELAY, 0.2f);
		labelCash.text = currentCash.ToString();
	}
	
	public void AssignValues(int cashEarned, int completionBonus)
	{
		challengeCash = cashEarned;
		this.completionBonus = completionBonus;
		tickUpTime = Mathf.Clamp(0.5f / (challengeCash - currentCash), UPDATE_DELAY, 0.2f);
	}
}
