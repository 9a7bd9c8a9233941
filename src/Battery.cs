/*
 * Refills the character's battery when it has run low enough, using up one from the stack.
 */
using UnityEngine;

public class Battery : ItemBase
{
    public int replenishAmount;
    public float minAmountToUse = 0.75f;

	public override void PickUp()
	{
    }

	public override bool Use()
	{
        // With replenishAmount 100 and minAmountToUse 0.75, use is allowed only below 75, and the
        // level is set to 100 rather than added to.
        if(CharacterManager.instance.batteryLife < replenishAmount * minAmountToUse)
        {
            AudioManager.Instance.PlaySFX("consume_battery");
		    CharacterManager.instance.batteryLife = replenishAmount;
            this.stack--;
            return true;
        }
        return false;
	}
}
