/// <summary>
/// Gives derived message classes a reflection-built ToString, used when logs format them.
/// </summary>
public abstract class BasedProtoMsg
{
    public override string ToString()
    {
        return this.ToStringReflection();
    }
}
