using System;
using UnityEngine;

namespace KV.EditorTool
{
    /// <summary>
    /// Shows the field in the inspector only while the bool field boolName equals boolValue.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class VisibilityWithBoolAttribute : PropertyAttribute
    {
        public VisibilityWithBoolAttribute(string boolName, bool boolValue)
        {
        }
    }

    /// <summary>
    /// Shows the field only while the enum field enumName is (isMatch) or is not one of enumValues.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class VisibilityWithEnumAttribute : PropertyAttribute
    {
        public VisibilityWithEnumAttribute(string enumName, bool isMatch, int[] enumValues)
        {
        }
    }

    /// <summary>
    /// Both conditions of the two attributes above must hold.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class VisibilityWithBoolAndEnumAttribute : PropertyAttribute
    {
        public VisibilityWithBoolAndEnumAttribute(string boolName, bool boolValue, string enumName, bool isMatch, int[] enumValues)
        {
        }
    }
}
