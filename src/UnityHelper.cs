using System;
using UnityEngine;

public class UnityHelper
{
    public static bool IsRetina = false;
    public static int GetStatusBarOffset;

    public static void SavePrefs(string key, object serializableObject)
    {
        PlayerPrefs.SetString(key, SerializationHelper.Encode(serializableObject));
    }

    public static T LoadPrefs<T>(string key)
    {
        if(!PlayerPrefs.HasKey(key))
        {
            return default(T);
        }

        return SerializationHelper.Decode<T>(PlayerPrefs.GetString(key));
    }

    public static T GetInstance<T>() where T : Component
    {
        if(!Application.isPlaying)
        {
            return null;
        }

        Type type = typeof(T);
        T obj = UnityEngine.Object.FindObjectOfType(type) as T;

        if(!obj)
        {
            GameObject go = new GameObject(type.Name);
            obj = go.AddComponent<T>();

            GameObject.DontDestroyOnLoad(go);
        }

        return obj;
    }

    public static WWW OpenURL(string url, WWWForm form = null)
    {
        WWW www = null;

        try
        {
            if(form != null)
            {
                www = new WWW(url, form);
            }
            else
            {
                www = new WWW(url);
            }
        }
        catch(Exception e)
        {
            Debug.LogError(e.Message);
        }

        return www;
    }
}
