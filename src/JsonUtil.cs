/*
 * Turns JSON text into an object of type T through LitJson's JsonMapper.
 */
using LitJson;

public static class JsonUtil
{
    public static T ToObject<T>(string json)
    {
        return JsonMapper.ToObject<T>(json);
    }
}
