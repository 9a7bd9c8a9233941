/*
 * Heals the character by healAmount; only when Heal reports success does it play a sound and spend
 * one from the stack.
 */
using UnityEngine;

public class Bloodbag : ItemBase
{
	public int healAmount;

    public override void PickUp() { }

	public override bool Use()
	{
        if(CharacterManager.instance.Heal(healAmount))
        {
            AudioManager.Instance.PlaySFX("consume_bloodbag");
            this.stack--;
            return true;
        }
        return false;
    }
}
