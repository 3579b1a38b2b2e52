/// <summary>
/// One metadata option entry: a numeric id and an untyped value.
/// </summary>
public class RawDefOption : RawDefBased
{
    public int id { get; set; }

    public object value { get; set; }
}
