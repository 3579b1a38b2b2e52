/*
 * GM shell commands that change the injected Model's player data directly and return a short
 * confirmation string. Each handler takes a single int argument. The ads command forwards to
 * GSLogReportTests, which fires sample ad events.
 */
using Mmo.Shell;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using UnityEngine;

public class Ball2kPlayerGmCommands
{
    [Inject]
    public Model Model { get; set; }
    
    [Inject(ContextKeys.CONTEXT_DISPATCHER)]
    public IEventDispatcher ContextDispatcher { get; set; }

    [Inject]
    public GSLogReportTests GSLogReportTests { get; set; }

    [ShellMethod("reset")]
    public string reset(int delta)
    {
        // A fresh BaseInfo replaces the current one and is saved at once, so the reset persists
        // rather than living only in memory.
        Model.baseInfo = new BaseInfo();
        Model.SaveBaseInfo();
        PlayerPrefs.SetString("BUY_SKIN_DATA", "null");
        return $"重置成功.";
    }
    
    [ShellMethod("gem")]
    public string modifyGem(int delta)
    {
        // Gem is changed in place with no save call here, unlike coins, which go through
        // Model.AddCoin.
        Model.baseInfo.Gem += delta;
        return $"Gem changed:{Model.baseInfo.Gem}";
    }
    
    [ShellMethod("coin")]
    public string modifyCoin(int delta)
    {
        Model.AddCoin(delta);
        return $"Coin changed:{Model.baseInfo.Coin}";
    }

    [ShellMethod("clearball")]
    public string clearBall(int delta)
    {
        // Setting the stored ball info to an empty string is what this command treats as clearing
        // the balls.
        Model.SetCurBallsInfo("");
        return $"clear ball";
    }

    [ShellMethod]
    public string mis(int mission)
    {

        Model.baseInfo.Mission = mission;
        return $"Mission changed:{Model.baseInfo.Mission}";
    }
    
    [ShellMethod]
    public string levelup(int value)
    {
        // The level rises by exactly one whatever value is passed; the reply reads the result back
        // through GetLevel.
        Model.AddLevel(1);
        return $"Level up :{Model.GetLevel()}";
    }
    
    [ShellMethod]
    public string ads(int value)
    {
        GSLogReportTests.TestAds();
        return "ads";
    }
}
