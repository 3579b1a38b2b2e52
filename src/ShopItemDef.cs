/*
 * Shop item definition; SkinDef is filled from SkinId during shop initialization.
 */
using UnityEngine;

public class ShopItemDef : BasedDef
{
    public int Type { get; set; }

    public int freeUnlock { get; set; }

    public int SkinId { get; set; }

    public SkinDef SkinDef { get; set; }
}
