/*
 * Wires the networking layer into a StrangeIoC context. It builds the opcode-to-class table and
 * binds the message dispatcher, HTTP service, handler and sender. It then resolves the HTTP
 * service to set its URL, and resolves the handler so its listeners get registered. The bindings
 * must be in place before InstantiateBeans, which reads them.
 */
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using UnityEngine;

public class NetworkConfiguration
{
    private static readonly string Test001Url = "http://10.5.19.251:8080/api/messages";
    // dev/test
	private static readonly string TestUrl = "https://test.game-server.example/api/messages";
    // prod
	private static readonly string ProdUrl = "https://game-server.example/api/messages";

    public void DoContextConfig(MVCSContext context)
    {
        TwoWayMessageMapping messageMapping = newTwoWayMessageMapping();

        // Bound as a value, so every injection of TwoWayMessageMapping receives this one instance.
        context.injectionBinder.Bind<TwoWayMessageMapping>().ToValue(messageMapping);
        context.injectionBinder.Bind<IEventDispatcher>().To<EventDispatcher>().ToSingleton().ToName(Ball2kContextKeys.MESSAGE_DISPATCHER);
        context.injectionBinder.Bind<IGameHttpService>().To<GameHttpService>().ToSingleton();
        
        context.injectionBinder.Bind<Ball2kMessageHandler>().ToSingleton();
        context.injectionBinder.Bind<Ball2kMessageSender>().ToSingleton();

        InstantiateBeans(context);
    }

    public void InstantiateBeans(MVCSContext context)
    {
        // Debug builds use the test server; release builds use production; the ServiceUrl setting
        // in Config/Application, when present, overrides both.
        string url = ProdUrl;
        if(UnityEngine.Debug.isDebugBuild) {
            url = TestUrl;
        } else {
            url = ProdUrl;
        }
        // Only a null setting keeps the build-based URL. The assignment below casts the resolved
        // service to GameHttpService, so the interface must stay bound to that class for it to
        // succeed.
        string serviceUrl = context.injectionBinder.GetInstance<GameProperties>().ServiceUrl;
        if (serviceUrl != null) {
            url = serviceUrl;
        }
        ((GameHttpService)context.injectionBinder.GetInstance<IGameHttpService>()).ServiceUrl = url;

        // Resolving the singleton handler triggers its PostConstruct, which subscribes its
        // listeners. Without this, and unless something else injects the handler, replies would be
        // dispatched with no handler listening.
        context.injectionBinder.GetInstance<Ball2kMessageHandler>();
    }

  	private TwoWayMessageMapping newTwoWayMessageMapping()
  	{
  		// Each entry pairs an opcode with its request class and its reply class, and system_error
  		// has no request class. For example, a CsRedPacketGetWallet payload is sent under
  		// redPacket_getWallet, and its reply is decoded as ScRedPacketGetWallet for the handler.
  		TwoWayMessageMapping builder = new TwoWayMessageMapping();
		// default 登陆
  		builder.AddMapping(MessageType.account_sign_in_social, typeof(CsAccountSignInSocial), typeof(ScAccountSignInSocial));

  		// default 心跳
  		builder.AddMapping(MessageType.system_keep_alive, typeof(CsSystem_keep_alive), typeof(ScSystem_keep_alive));

  		// default 系统错误
  		builder.AddMapping(MessageType.system_error, null, typeof(ScSystemError));

  		// default client report
  		builder.AddMapping(MessageType.system_client_report, typeof(CsSystemClientReport), typeof(ScSystemClientReport));

		// 红包
  		builder.AddMapping(MessageType.redPacket_getWallet, typeof(CsRedPacketGetWallet), typeof(ScRedPacketGetWallet));
  		builder.AddMapping(MessageType.redPacket_getRedPacketState, typeof(CsRedPacketGetRedPacketState), typeof(ScRedPacketGetRedPacketState));
  		builder.AddMapping(MessageType.redPacket_openRedPacket, typeof(CsRedPacket_openRedPacket), typeof(ScRedPacket_openRedPacket));
  		builder.AddMapping(MessageType.redPacket_withdraw, typeof(CsRedPacketWithdraw), typeof(ScRedPacketWithdraw));
  		builder.AddMapping(MessageType.redPacket_getWithdrawalOrders, typeof(CsWithdrawalOrdersHistory), typeof(ScWithdrawalOrdersHistory));

  		builder.AddMapping(MessageType.system_getGameOptionValue, typeof(CsSystem_VersionController), typeof(ScSystem_VersionController));


  		return builder;
  	}
}
