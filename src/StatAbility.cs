using UnityEngine;

/// <summary>
/// A value between 0 and maxValue, full at start, that reports crossing its low mark both ways.
/// </summary>
public class StatAbility : PassiveAbility
{
	public float maxValue = 100f;
	public float lowValue = 10f;
	
	private float value;
	private bool low;
	
	public float Value
	{
		get { return value; }
		set
		{
			this.value = Mathf.Clamp(value, 0f, maxValue);
			
			if (!low && this.value < lowValue)
			{
				low = true;
				OnLowValue();
			}
			else if (low && this.value >= lowValue)
			{
				low = false;
				OnNormalValue();
			}
		}
	}
	
	public override void AbilityAwake()
	{
		base.AbilityAwake();
		
		value = maxValue;
	}
	
	protected virtual void OnLowValue() { }
	
	protected virtual void OnNormalValue() { }
}
