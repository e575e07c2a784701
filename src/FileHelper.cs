using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class FileHelper
{
    public static void Append(string filename, string text)
    {
        if(filename == string.Empty)
        {
            Debug.LogError("filename should not be empty or null.");
        }

        File.AppendAllText(filename, text);
    }

    public static void Write<T>(string filename, T data)
    {
        if(filename == string.Empty)
        {
            Debug.LogError("filename should not be empty or null.");
        }

        var formatter = new BinaryFormatter();
        using(Stream file = File.Open(filename, FileMode.Create))
        {
            formatter.Serialize(file, data);
        }
    }

    public static T Read<T>(string filename)
    {
        if(filename == string.Empty)
        {
            Debug.LogError("filename should not be empty or null.");
        }

        var formatter = new BinaryFormatter();
        T obj;

        using(Stream file = File.Open(filename, FileMode.Open))
        {
            obj = (T)formatter.Deserialize(file);
        }

        return obj;
    }
}
