/*
 * On Start, draws gold from Statistics.QNorm with mean and deviation, truncates it, multiplies by
 * goldMultiplier, floors at 0 and shows it.
 */
using UnityEngine;

public class SlotMachineItemController : MonoBehaviour {
	
	public int gold;
	
	public double mean;
	public double deviation;
	
	public int goldMultiplier;
	
	public SpriteText goldText;
	
	void Start () {
		gold = (int) Statistics.QNorm(Random.value, mean, deviation);
		
		gold *= goldMultiplier;
		if (gold <= 0) {
			gold = 0;
		}
		
		goldText.Text = gold.ToString("#,0");
	}
}
