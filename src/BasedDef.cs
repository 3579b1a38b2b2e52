/*
 * Gives every definition an integer Id and a ToString built by reflection.
 */
using LitJson;

public class BasedDef
{

    public int Id { get; set; }

    public override string ToString()
    {
        return ObjectUtils.ToStringReflection(this);
    }
}
