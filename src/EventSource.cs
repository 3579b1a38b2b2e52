/// <summary>
/// Where an ad was asked for; reports print the member name.
/// </summary>
public enum EventSource
{
    ContinueGame,
    CreatBallAD,
    GetBombNum,
    GetKeyBoxKey,
    GetRandomBallNum,
    GetShopAdBtnCoin,
    MissionClearBall,
    MissionEnd,
    PlayLvUpAD,
    PlayerLevelUp,
    RedPacketClosePacket,
    RedPacketOpenCleanPacket,
    RedPacketOpenOnlinePacket,
    ShopBuy,
    TurningDraw
}
