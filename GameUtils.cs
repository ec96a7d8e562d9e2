using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds small helpers: a reflection dump of an object's public fields as name and value pairs, and
/// a mobile flag.
/// </summary>
public class GameUtils
{
    /// <summary>
    /// Which of SoundManager's clip lists a sound is looked up in.
    /// </summary>
    public enum SOUND_TYPE { MUSIC, SFX }

    public class VariableData
    {
        public object varValue;
        public string varName;
    }
    
    /// <summary>
    /// Needs a type that Activator can build with a public parameterless constructor. The fields
    /// are then read from that fresh instance, so they hold their initial values.
    /// </summary>
    public static List<VariableData> GetAllVars(System.Type type)
    {
        object myObj = Activator.CreateInstance(type);
        return GetAllVars(myObj);
    }

    public static List<VariableData> GetAllVars(object obj)
    {
        // GetFields with no arguments returns public fields only, both static and instance;
        // private fields are left out of the list.
        FieldInfo[] infos = obj.GetType().GetFields(); 

        var variables = (from property in infos

                        select new VariableData()
                        {
                            varName = property.Name,
                            varValue = property.GetValue(obj),
                        }).ToList();

        return variables;
    }
    
    
    public static bool runningOnMobile
    {
        get
        {
            // Always reports true, whatever the platform the game runs on.
            return true;
        }
    }

   
}
