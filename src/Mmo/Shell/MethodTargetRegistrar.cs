/*
 * Gives the same Register shape as a delegate: it takes a ConfigurableCommandRegistry and returns
 * nothing.
 */
namespace Mmo.Shell
{
    public delegate void MethodTargetRegistrar(ConfigurableCommandRegistry registry);
}
