/// <summary>
/// Injection names of the game's own beans, usable in [Inject(...)] like ContextKeys.
/// </summary>
public enum Ball2kContextKeys
{
    MESSAGE_DISPATCHER
}
