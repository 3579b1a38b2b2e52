/*
 * Defines the raw shapes LitJson's JsonMapper fills from the metadata file, with property names
 * matching its keys. Every raw entry can carry its JsonData node in __SourceData__. GameDefManager
 * attaches these nodes and, for sections typed only as RawDefBased, copies them into def classes.
 */
using System.Collections.Generic;
using LitJson;

public class RawDefBased
{
    // 每次JsonMapper.ToObject后产生的对象.
    public JsonData __SourceData__;
}

public class RawDefMetadataLib : RawDefBased
{
    public List<RawDefOption> options { get; set; }

    public List<RawDefMission> missions { get; set; }

    public List<RawDefBall> balls { get; set; }

    public List<RawDefBallSize> ballSizes { get; set; }

    /// <summary>
    /// Sections typed only as RawDefBased: their values reach defs only through the attached
    /// __SourceData__.
    /// </summary>
    public List<RawDefBased> playerLevels { get; set; }

    public List<RawDefBased> shopItems { get; set; }

    public List<RawDefBased> shopPrices { get; set; }

    public List<RawDefBased> skins { get; set; }

    public List<RawDefStrings> strings { get; set; }

    public List<RawDefBased> turnTable { get; set; }

    public List<RawDefBased> rewardBox { get; set; }
}

public class RawDefBall : RawDefBased
{
    public int id { get; set; }
    /// <summary>
    /// These object-typed properties accept any JSON value type and are copied into BallDef by
    /// BeanUtils.CopyProperties.
    /// </summary>
    public object value { get; set; }
    public object displayValue { get; set; }
    public object rewardExp { get; set; }
    public object rewardScore { get; set; }
    public object meshImg { get; set; }
    public object meshColor { get; set; }
}

public class RawDefMission : RawDefBased
{
    public int id { get; set; }
    public object goalBallId { get; set; }
    public object lowBallId { get; set; }
}

public class RawDefBallSize : RawDefBased
{
    public int id { get; set; }
    public object sizeRatio { get; set; }
}

public class RawDefStrings : RawDefBased
{
    public string code { get; set; }

    public string zhcnValue { get; set; }

    public string enValue { get; set; }

}
