/*
 * Loads the JSON text asset at ResourceLocation from Resources, parses it with LitJson and wraps
 * it in GameProperties. Create runs Initialize and then getObject.
 */
using LitJson;
using UnityEngine;
using Component = UnityEngine.Component;


public class GamePropertiesFactoryBean
{

    private GameProperties _gameProperties;

    /// <summary>
    /// Only matters if it is changed before Initialize; Create always uses this default path.
    /// </summary>
    public string ResourceLocation = "Config/Application";

    public static GameProperties Create()
    {
        GamePropertiesFactoryBean gamePropertiesFactoryBean = new GamePropertiesFactoryBean();
        gamePropertiesFactoryBean.Initialize();
        return gamePropertiesFactoryBean.getObject();
    }


    public void Initialize()
    {
        TextAsset gamePropertiesTextAsset = Resources.Load(ResourceLocation) as TextAsset;
        string gamePropetiesString = gamePropertiesTextAsset.ToString();

        JsonData jsonData = JsonMapper.ToObject(gamePropetiesString);
        _gameProperties = new GameProperties(jsonData);
    }

    public GameProperties getObject()
    {
        // Null until Initialize has run.
        return _gameProperties;
    }
}
