/*
 * Loads the game's JSON metadata from a Unity resource once, turns each section into typed
 * definition objects, and serves them through lookup methods on a lazily created singleton.
 * Initialize parses the same text twice: once into typed raw classes and once into JsonData. Each
 * raw entry then gets its JSON node attached, so sections typed only as RawDefBased can be copied
 * into their def classes. The Initialize steps run in a fixed order because later ones read state
 * set by earlier ones: missions take the ball-size array, and shop items look up skins. The
 * getters only read the loaded fields; RandomMissionStartBall alone adds state, filling a
 * per-mission cache.
 */
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;


/// <summary>
///  游戏的定义
/// 定义完了
/// </summary>
public class GameDefManager
{
    public static class gameOptionEnum
    {
        /// <summary>
        /// Option id read through GetGameOptionString or GetGameOptionInt; no GameOptions field is
        /// bound to 1406.
        /// </summary>
        public const int GAMEOPT_RED_PACKET_BALL_CUT_END_SHOW_AD = 1406;
    }

    private static GameDefManager _sharedInstance;
    /// <summary>
    /// Resources.Load path without extension; if the asset is not a TextAsset, the as-cast yields
    /// null and Initialize throws on ToString.
    /// </summary>
    private string _resourceLocation = "Config/metadata";

    public static GameDefManager INSTANCE
    {
        get
        {
            // The instance is stored only after Initialize returns, so a load that throws leaves
            // it null and the next access tries again.
            if (_sharedInstance == null)
            {
                GameDefManager gdm = new GameDefManager();
                gdm.Initialize();
                _sharedInstance = gdm;
            }

            return _sharedInstance;
        }
    }

    public GameOptions GameOptions
    {
        get { return _gameOptions; }
    }

    public string GetGameOptionString(int optionId)
    {
        // This map holds every option from the file, including ids that have no GameOptions field;
        // a missing id logs a warning and returns null.
        if (_gameOptionPairs.ContainsKey(optionId))
            return _gameOptionPairs[optionId];
        else
            Debug.LogWarning("[Metadata] Not found GameOption:" + optionId);
        return null;
    }

    public int GetGameOptionInt(int optionId)
    {
        return ConvertUtils.ConvertTo<int>(GetGameOptionString(optionId));
    }

    public PlayerLevelDef GetPlayerLevelDef(int playerLevel)
    {
        // Levels below the lowest loaded level are raised to it; e.g. with levels 1 to 50 loaded,
        // both 0 and -3 return level 1's def.
        if (playerLevel < _lowPlayerLevel)
            playerLevel = _lowPlayerLevel;

        if (_playerLevelDefs.ContainsKey(playerLevel)) {
            return _playerLevelDefs[playerLevel];
        } else {
            // A level absent from the table gets a new def that is never stored in the map, so
            // each such call builds another one.
            PlayerLevelDef def = new PlayerLevelDef();
            def.Id = playerLevel;
            long levelUpExp = (long) Mathf.Pow(2, playerLevel);
            if (levelUpExp < 0) {
                levelUpExp = long.MaxValue;
            }
            levelUpExp = GetPlayerLevelDef(1).LevelUpExp;
            def.LevelUpExp = levelUpExp;
            return def;
        }
    }

    public MissionDef GetMissionDef(int missionId)
    {
        if (missionId <= 0)
            throw new System.ArgumentException("missionId:" + missionId);
        MissionDef result = CollectionUtils.Find(_missionDefs, (MissionDef o) => { return o.Id == missionId; });
        // A missing mission gets a default built here and not added to _missionDefs: goal ball 10
        // and start balls 1 to 4, each with weight 10. LowBallId and SizeRatiosAsc keep their
        // defaults, so GetBallSizeRatio returns 1.0 for it.
        if (result == null) {
            Debug.LogWarning("[Metadata] Not found MissionDef:" + missionId + " use default.");
            // create
            MissionDef def = new MissionDef();
            def.GoalBallId = 10;
            def.Id = missionId;
            var missionStartBalls = new List<MissionStartBall>();
            for (int i = 1; i < 5; i++) {
                missionStartBalls.Add(new MissionStartBall(i, 10));
            }
            def.StartBalls = missionStartBalls;
            result = def;
        }
        return result;
    }

    public IList<MissionDef> GetAllMissionDefList()
    {
        return _missionDefs;
    }

    /// <summary>
    /// One random picker per mission id, built on first use and kept for later draws.
    /// </summary>
    private IDictionary<int, IntWeightGroupRandom<int>> _missionStartBallRandomMap = new Dictionary<int, IntWeightGroupRandom<int>>();

    public int RandomMissionStartBall(int missionId)
    {
        // Built from GetMissionDef, so an unknown positive id caches the default mission's four
        // start balls, while ids of zero or less throw before anything is cached.
        if (!_missionStartBallRandomMap.ContainsKey(missionId)) {
            var def = GetMissionDef(missionId);
            var r = new IntWeightGroupRandom<int>();
            foreach (var b in def.StartBalls) {
                r.AddItem(b.Weight, b.BallId);
            }
            _missionStartBallRandomMap[missionId] = r;
        }

        return _missionStartBallRandomMap[missionId].Next();
    }

    public BallDef GetBallDef(int ballId)
    {
        // Linear search returning the first ball whose Id matches.
        return CollectionUtils.Find(_ballDefs, (BallDef o) => { return o.Id == ballId; });
    }

    public IList<BallDef> GetBallDefList()
    {
        return _ballDefs;
    }

    public SkinDef GetSkinDefById(int id)
    {
        if (_skinDefs.ContainsKey(id)) {
            return _skinDefs[id];
        }
        return null;
    }

    public ShopItemDef GetShopItemDefById(int id)
    {
        if (_shopItemDefs.ContainsKey(id)) {
            return _shopItemDefs[id];
        }
        return null;
    }

    public ShopPriceDef GetShopPriceDefByTypeAndBuy(int type, int buyCount)
    {
        // Returns the first price entry matching both type and buy count.
        return CollectionUtils.Find(_shopPriceDefs, (ShopPriceDef def) => {
            return def.Type == type && def.BuyCount == buyCount;
        });
    }

    public TurnTableDef GetTurnItemValueById(int id)
    {
        if (_turnTableDefs.ContainsKey(id))
            return _turnTableDefs[id];
        return null;
    }

    public IEnumerable<ShopItemDef> GetShopItemDefs()
    {
        return _shopItemDefs.Values;
    }

    public IEnumerable<KeyBoxDef> GetKeyBoxDefs()
    {
        return _keyBoxDefs.Values;
    }



    public IEnumerable<RawDefStrings> GetStringItems()
    {
        // Strings come straight from the raw parse; no def class wraps them.
        return _rawDefMetadataLib.strings;
    }

    // methods

    public void Initialize()
    {
        // init config
        var text = (Resources.Load(_resourceLocation) as UnityEngine.TextAsset).ToString();
        // Missions are read below from raw JsonData keys such as ball_1_id, not from the typed
        // RawDefMission list, which is why the text is parsed again here.
        var _metadataLib = parseRawMetadataLib(text);
        var _jsonMissionSrc = LitJson.JsonMapper.ToObject(text)["missions"];

        _rawDefMetadataLib = _metadataLib;
        // Order matters: options first, then ball sizes before missions because each MissionDef
        // receives _ballSizeFactorsAsc, and skins before the shop because shop items resolve their
        // SkinDef by id.
        InitializeGameOption(_metadataLib.options);
        InitializeBallSizes(_metadataLib.ballSizes);
        InitializeMission(_jsonMissionSrc);
        InitializeBalls(_metadataLib.balls);
        InitializePlayerLevels(_metadataLib.playerLevels);
        InitializeSkins(_metadataLib.skins);
        InitializeShop(_metadataLib);
        InitializeTurnTable(_metadataLib.turnTable);
        InitializeKeyBox(_metadataLib.rewardBox);
        // Logs everything loaded, only in debug builds.
        dump();
    }

    private void InitializeTurnTable(List<RawDefBased> rawItems)
    {
        // Each entry's attached JsonData node is copied into a fresh def.
        IList<TurnTableDef> turnTableDefs = CollectionUtils.Collect<RawDefBased, TurnTableDef>(rawItems, (srcItem) => {
            var def = new TurnTableDef();
            LitJsonUtils.CopyProperties(srcItem.__SourceData__, def, true);
            return def;
        });

        // map
        var map = new SortedDictionary<int, TurnTableDef>();
        foreach (var def in turnTableDefs) {
            // SortedDictionary.Add throws on a repeated Id, so a duplicate row stops
            // initialization; values enumerate in ascending Id order.
            map.Add(def.Id, def);
        }
        _turnTableDefs = map;
    }

    private void InitializeShop(RawDefMetadataLib rawLib)
    {
        IList<ShopItemDef> shopItemDefs = CollectionUtils.Collect<RawDefBased, ShopItemDef>(rawLib.shopItems, (srcItem) => {
            var def = new ShopItemDef();
            LitJsonUtils.CopyProperties(srcItem.__SourceData__, def, true);
            return def;
        });
        // SkinDef
        foreach (var item in shopItemDefs) {
            // Needs _skinDefs filled already; an unknown SkinId leaves SkinDef null.
            item.SkinDef = GetSkinDefById(item.SkinId);
        }
        _shopItemDefs = AsMap(shopItemDefs);

        IList<ShopPriceDef> shopPriceDefs = CollectionUtils.Collect<RawDefBased, ShopPriceDef>(rawLib.shopPrices, (srcItem) => {
            var def = new ShopPriceDef();
            LitJsonUtils.CopyProperties(srcItem.__SourceData__, def, true);
            return def;
        });
        // Prices stay a list and are searched linearly by type and buy count.
        _shopPriceDefs = shopPriceDefs;
    }

    private void InitializeSkins(List<RawDefBased> rawItems)
    {

        IList<SkinDef> skinDefs = CollectionUtils.Collect<RawDefBased, SkinDef>(rawItems, (srcItem) => {
            var def = new SkinDef();
            LitJsonUtils.CopyProperties(srcItem.__SourceData__, def, true);
            return def;
        });
        _skinDefs = AsMap(skinDefs);
    }

    private void InitializeKeyBox(List<RawDefBased> rewardBoxItems)
    {
        IList<KeyBoxDef> boxDefs = CollectionUtils.Collect<RawDefBased, KeyBoxDef>(rewardBoxItems, (srcItem) => {
            var def = new KeyBoxDef();
            LitJsonUtils.CopyProperties(srcItem.__SourceData__, def, true);
            return def;
        });
        // map
        var map = new SortedDictionary<int, KeyBoxDef>();
        foreach (var def in boxDefs) {
            map.Add(def.Id, def);
        }
        _keyBoxDefs = map;
    }

    private void InitializePlayerLevels(List<RawDefBased> rawItems)
    {

        IList<PlayerLevelDef> levelDefs = CollectionUtils.Collect<RawDefBased, PlayerLevelDef>(rawItems, (srcItem) => {
            var def = new PlayerLevelDef();
            LitJsonUtils.CopyProperties(srcItem.__SourceData__, def, true);
            return def;
        });
        // map
        var map = new SortedDictionary<int, PlayerLevelDef>();
        foreach (var def in levelDefs) {
            map.Add(def.Id, def);
        }
        _playerLevelDefs = map;
        // With no levels loaded, both bounds keep their default of 0.
        if (_playerLevelDefs.Count > 0) {
            // The map is sorted, so First and Last give the smallest and largest level ids; e.g.
            // keys 1 to 60 give 1 and 60.
            _lowPlayerLevel = map.First().Key;
            _highPlayerLevel = map.Last().Key;
        }
    }

    private void InitializeBallSizes(List<RawDefBallSize> rawItems)
    {
        // OrderedDictionary keeps file order and throws on a repeated id, so the ratios are taken
        // in the order they appear, not sorted by id or size.
        var orderedMap = new System.Collections.Specialized.OrderedDictionary();
        foreach (RawDefBallSize item in rawItems) {
            orderedMap.Add(item.id, item.sizeRatio);
        }
        // Replaces the built-in default ratios.
        _ballSizeFactorsAsc = (float[]) CollectionUtils.ToArray(orderedMap.Values, typeof(float));
    }

    /// <summary>
    ///  这个基础数据的优先处理, 因为其它的有些数据依赖它
    /// </summary>
    /// <param name="rawOptions">Raw options.</param>
    private void InitializeGameOption(List<RawDefOption> rawOptions)
    {
        IDictionary<int, string> map = new Dictionary<int, string>();
        foreach (RawDefOption o in rawOptions) {
            // A repeated option id overwrites the earlier value, so the last one wins.
            map[o.id] = System.Convert.ToString(o.value);
        }

        GameOptions options = new GameOptions();
        // Walks the public fields of GameOptions; only those marked with GameOptionAttr are bound
        // to an option id.
        foreach (var field in typeof(GameOptions).GetFields()) {
            var annoStores = field.GetCustomAttributes(typeof(GameOptionAttr), false);
            if (annoStores.Length > 0) {
                int optionId = (annoStores[0] as GameOptionAttr).Id;
                object codeValue = field.GetValue(options);
                if (map.ContainsKey(optionId)) {
                    // The option string is converted to the field's own type; e.g. FirstCoin
                    // starts at 8, and a metadata value "20" for id 1001 sets it to 20.
                    object metaValue = ConvertUtils.ConvertTo(map[optionId], field.FieldType);
                    if (!ObjectUtils.NullSafeEquals(codeValue, metaValue)) {
                        field.SetValue(options, metaValue);
                    }
                } else {
                    // Fields with no metadata entry keep their initializer value; this is logged,
                    // not treated as an error.
                    Debug.Log("[Metadata] GameOption not exists metadata id = " + optionId + ", codeValue = " + codeValue + ".");
                }
            }
        }

        _gameOptionPairs = map;
        _gameOptions = options;
    }

    /// <summary>
    ///  初始化几个标准等级的街道
    /// </summary>
    /// <param name="srcMissions">Json missions.</param>
    private void InitializeMission(JsonData srcMissions)
    {
        _missionDefs = CollectionUtils.Collect<JsonData, MissionDef>(srcMissions, (JsonData srcItem) => {
            var def = new MissionDef();
            var startBalls = new List<MissionStartBall>();
            // Scans the pairs ball_1 to ball_19; a pair counts only if both keys exist and both
            // values are above zero, e.g. ball_2_id 5 with ball_2_weight 0 is skipped.
            for (int i = 1; i < 20; i++) {
                string keyId = "ball_" + i + "_id";
                string keyWeight = "ball_" + i + "_weight";
                if (srcItem.ContainsKey(keyId) && srcItem.ContainsKey(keyWeight)) {
                    int id = LitJsonUtils.ToInt32(srcItem[keyId]);
                    int weight = LitJsonUtils.ToInt32(srcItem[keyWeight]);
                    if (id > 0 && weight > 0) {
                        startBalls.Add(new MissionStartBall(id, weight));
                    }
                }
            }
            def.StartBalls = startBalls;
            def.Id = LitJsonUtils.ToInt32(srcItem["id"]);
            def.GoalBallId = LitJsonUtils.ToInt32(srcItem["goalBallId"]);
            def.LowBallId = LitJsonUtils.ToInt32(srcItem["lowBallId"]);
            // Every mission gets the same array instance, so changing one mission's ratios changes
            // them all.
            def.SizeRatiosAsc = _ballSizeFactorsAsc;
            return def;
        });
    }

    /// <summary>
    ///  初始化几种球的定义
    /// </summary>
    /// <param name="srcBalls">Source balls.</param>
    private void InitializeBalls(List<RawDefBall> srcBalls)
    {
        TransformerFunc<RawDefBall, BallDef> callable = new TransformerFunc<RawDefBall, BallDef>((srcItem) => {
            var dist = new BallDef();
            // Balls arrive typed from the JSON, so properties are copied from the RawDefBall
            // object rather than from a JsonData node.
            BeanUtils.CopyProperties(srcItem, dist, true);
            return dist;
        });

        _ballDefs = CollectionUtils.Collect<RawDefBall, BallDef>(srcBalls, callable);
    }

    /// <summary>
    /// Default ratios, replaced by InitializeBallSizes during Initialize.
    /// </summary>
    private float[] _ballSizeFactorsAsc = new float[] { 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1.0f };
    /// <summary>
    /// Smallest and largest loaded player level ids, set by InitializePlayerLevels;
    /// GetPlayerLevelDef raises lower levels to the first one.
    /// </summary>
    private int _lowPlayerLevel, _highPlayerLevel;

    private RawDefMetadataLib _rawDefMetadataLib;
    private IList<MissionDef> _missionDefs;
    private IDictionary<int, string> _gameOptionPairs;
    private GameOptions _gameOptions;
    private IList<BallDef> _ballDefs;
    private IDictionary<int, PlayerLevelDef> _playerLevelDefs;
    private IDictionary<int, SkinDef> _skinDefs;
    private IDictionary<int, ShopItemDef> _shopItemDefs;
    private IEnumerable<ShopPriceDef> _shopPriceDefs;
    private IDictionary<int, TurnTableDef> _turnTableDefs;
    private IDictionary<int, KeyBoxDef> _keyBoxDefs;

    private RawDefMetadataLib parseRawMetadataLib(string text)
    {
        JsonData srcGameLib = JsonMapper.ToObject(text);
        // Typed parse, in which properties are matched to JSON keys by name.
        RawDefMetadataLib gameLib = JsonMapper.ToObject<RawDefMetadataLib>(text);
        gameLib.__SourceData__ = srcGameLib;
        // JSON nodes are attached only to these sections; balls, ballSizes and strings are used
        // from their typed fields.
        appendSourceData(srcGameLib["options"], gameLib.options);
        appendSourceData(srcGameLib["missions"], gameLib.missions);
        appendSourceData(srcGameLib["playerLevels"], gameLib.playerLevels);
        appendSourceData(srcGameLib["skins"], gameLib.skins);
        appendSourceData(srcGameLib["shopItems"], gameLib.shopItems);
        appendSourceData(srcGameLib["shopPrices"], gameLib.shopPrices);
        appendSourceData(srcGameLib["turnTable"], gameLib.turnTable);
        appendSourceData(srcGameLib["rewardBox"], gameLib.rewardBox);
        return gameLib;
    }

    private void appendSourceData<T>(JsonData jsonItems, IList<T> items) where T : RawDefBased
    {
        // Nodes are paired by index, so both lists must hold the entries in the same order; on a
        // count mismatch nothing is attached.
        if (jsonItems == null && items == null)
            return;
        if (jsonItems.Count != items.Count)
            return;

        for (int index = 0; index < jsonItems.Count; index++) {
            items[index].__SourceData__ = jsonItems[index];
        }
    }

    /// <summary>
    /// Builds an Id-sorted map; a repeated Id throws from Add.
    /// </summary>
    private IDictionary<int, E> AsMap<E>(IEnumerable<E> inputCollection) where E : BasedDef
    {
        var map = new SortedDictionary<int, E>();
        foreach (var def in inputCollection) {
            map.Add(def.Id, def);
        }
        return map;
    }

    private void dump()
    {
        // Returns at once unless Debug.isDebugBuild is true.
        if (!Debug.isDebugBuild)
            return;
        StringBuilder sb = new StringBuilder();
        sb.Append("[Metadata] Dump \n");
        sb.Append("#################  nMissionDefs ################# \n");
        sb.Append(CollectionUtils.ToString(_missionDefs, "\n"));
        sb.Append("\n\n");
        sb.Append("#################  GameOptions Value ################# \n");
        sb.Append(CollectionUtils.ToString(_gameOptionPairs, "\n"));
        sb.Append("\n\n");
        sb.Append("#################  GameOptions Obj ################# \n");
        sb.Append(ObjectUtils.ToStringReflection(_gameOptions));
        sb.Append("\n\n");
        // ball
        sb.Append("#################  Balls ################# \n");
        sb.Append(CollectionUtils.ToString(_ballDefs, "\n"));
        sb.Append("\n\n");
        sb.Append("#################  BallSizes ################# \n");
        sb.Append(CollectionUtils.ToString(_ballSizeFactorsAsc, ","));
        sb.Append("\n\n");
        sb.Append("#################  PlayerLevelDefs ################# \n");
        sb.Append(string.Format("lowPlayerLevel = {0}, highPlayerLevel = {1}\n", _lowPlayerLevel, _highPlayerLevel));
        sb.Append(CollectionUtils.ToString(_playerLevelDefs.Values, "\n"));
        sb.Append("\n\n");
        Debug.Log(sb);

        // Setting Length to 0 empties the builder for the second message.
        sb.Length = 0; //clear

        sb.Append("#################  Skins ################# \n");
        sb.Append(CollectionUtils.ToString(_skinDefs.Values, "\n"));
        sb.Append("\n\n");
        sb.Append("#################  ShopItems ################# \n");
        sb.Append(CollectionUtils.ToString(_shopItemDefs.Values, "\n"));
        sb.Append("\n\n");
        sb.Append("#################  ShopPrices ################# \n");
        sb.Append(CollectionUtils.ToString(_shopPriceDefs, "\n"));
        sb.Append("\n\n");
        sb.Append("#################  TurnTable ################# \n");
        sb.Append(CollectionUtils.ToString(_turnTableDefs.Values, "\n"));
        sb.Append("\n\n");
        sb.Append("#################  keyBox ################# \n");
        sb.Append(CollectionUtils.ToString(_keyBoxDefs.Values, "\n"));
        sb.Append("\n\n");
        Debug.Log(sb);
    }
}
