using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class SerializationHelper
{
    private static BinaryFormatter binaryFormatter;

    public static BinaryFormatter BinaryFormatter
    {
        get
        {
            if(binaryFormatter == null)
            {
                binaryFormatter = new BinaryFormatter();
            }

            return binaryFormatter;
        }
    }

    public static string Encode(object serializableObject)
    {
        string data;

        try
        {
            using(MemoryStream memoryStream = new MemoryStream())
            {
                BinaryFormatter.Serialize(memoryStream, serializableObject);

                data = Convert.ToBase64String(memoryStream.ToArray());
            }
        }
        catch(Exception)
        {
            return null;
        }

        return data;
    }

    public static T Decode<T>(string serialized)
    {
        T obj;

        try
        {
            using(MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(serialized)))
            {
                obj = (T)BinaryFormatter.Deserialize(memoryStream);
            }
        }
        catch(Exception)
        {
            return default(T);
        }

        return obj;
    }
}
