/*
 * Read-only GM shell commands that format the injected GameDefManager's mission definitions and
 * game options into reply strings.
 */
using Mmo.Shell;
using strange.extensions.injector.api;

public class Ball2kMetadataGmCommands
{
    [Inject]
    public GameDefManager GameDefManager { get; set; }

    [ShellMethod("def-mis")]
    public string ShowMissionDefs( int mission)
    {
        // The reply embeds the definition's string form next to the requested mission number.
        return string.Format("Mission {0} ---- {1}.", mission, GameDefManager.GetMissionDef(mission));
    }
    [ShellMethod("def-opt")]
    public string ShowGameOptions( int mission)
    {
        return string.Format("GameOptions {1}.", mission, GameDefManager.GameOptions);
    }
}
