/*
 * Holds one damage value, readable through the public field or Damage, and printed by ToString.
 */
using UnityEngine;

public class InventoryItemDO 
{
    public float damage;

    public InventoryItemDO(float pDamage)
    {
        damage = pDamage;
    }
    
    public float Damage
    {
        get{return damage;}
    }

    public override string ToString()
    {
        return "Damage : "+Damage;
    }
}
