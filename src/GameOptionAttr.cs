/*
 * Marks a GameOptions field with the metadata option id it loads from.
 */
using System;


public class GameOptionAttr : Attribute
{
    public GameOptionAttr()
    {
    }

    public GameOptionAttr(int n)
    {
        Id = n;
    }

    public int Id { get; set; }
}
