/// <summary>
/// Holds the object given to the constructor and returns it unchanged through WrappedInstance.
/// </summary>
class BeanWrapper
{
    private object _wrappedObject;

    public BeanWrapper(object o)
    {
        _wrappedObject = o;
    }

    public object WrappedInstance
    {
        get
        {
            return _wrappedObject;
        }
    }

    public void getPropertyDescriptors()
    {
    }
}

class PropertyDescriptor
{
}
