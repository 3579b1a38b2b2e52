/*
 * Once injection is done, builds a GM command shell. The player and metadata command objects are
 * added to a method-target registrar, and the registrar's Register handler is hooked to the shell
 * before the shell is initialized.
 */
using Mmo.Shell;
using strange.extensions.injector.api;

/// <summary>
/// ball-2k的GM指令管理器
/// </summary>
public class Ball2kGmManager
{
    [Inject]
    public Ball2kPlayerGmCommands PlayerGmCommands { get; set; }
    
    [Inject]
    public Ball2kMetadataGmCommands MetadataGmCommands { get; set; }

    /// <summary>
    /// Strange calls this after property injection, so both command objects are already set when
    /// the registrar receives them.
    /// </summary>
    [PostConstruct]
    public void Initialize()
    {
        var shell = new Shell();
        var targetRegistrar = new StandardMethodTargetRegistrar();
        targetRegistrar.AddCommandBean(this.PlayerGmCommands);
        targetRegistrar.AddCommandBean(this.MetadataGmCommands);
        // The handler is attached before Initialize so that it is in place when the shell starts.
        shell.Registrar += targetRegistrar.Register;
        shell.Initialize();
    }
}
