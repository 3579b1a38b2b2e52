/*
 * Declares one method, Register, which receives a ConfigurableCommandRegistry and returns nothing.
 */
namespace Mmo.Shell
{
    public interface IMethodTargetRegistrar
    {
        void Register(ConfigurableCommandRegistry registry);
    }
}
