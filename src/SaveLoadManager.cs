/*
 * Generic binary save and load helpers for any serializable object at a given path. Save
 * overwrites or creates the file; Load returns default(T) when the file is missing, and
 * deserializes only through a binder. The binder accepts types from this assembly, primitives,
 * enums, string, decimal, DateTime, arrays of allowed types, and System.Collections.Generic types
 * whose arguments are all allowed.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class SaveLoadManager
{
    public static void Save<T>(string location, T obj)
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream stream = new FileStream(location, FileMode.Create);

        bf.Serialize(stream, obj);
        stream.Close();
    }

    public static T Load<T>(string location)
    {
        if(File.Exists(location))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveModelBinder();
            using (FileStream stream = new FileStream(location, FileMode.Open))
            {
                // The cast throws if the file holds a different allowed type than T.
                return (T)bf.Deserialize(stream);
            }
        }

        return default(T);
    }

    private sealed class SaveModelBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
                throw new SerializationException("Unexpected type in save file: " + typeName);
            return type;
        }

        private static bool IsAllowed(Type type)
        {
            // Arrays are judged by element type, so LogSaveItem[][] reduces to LogSaveItem, which
            // passes the assembly check.
            if (type.IsArray)
                return IsAllowed(type.GetElementType());
            if (type.IsGenericType)
            {
                foreach (Type argument in type.GetGenericArguments())
                {
                    if (!IsAllowed(argument))
                        return false;
                }
                // Generics outside System.Collections.Generic still pass if they are declared in
                // this assembly.
                if (type.Namespace == "System.Collections.Generic")
                    return true;
            }
            if (type.Assembly == typeof(SaveLoadManager).Assembly)
                return true;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
        }
    }
}
