/*
 * Property attribute that carries only the condition name given to its constructor.
 */
using UnityEngine;

namespace H.Framework.Utils
{
    public class ConditionalAttribute : PropertyAttribute
    {
        public string conditionName;

        public ConditionalAttribute(string conditionName)
        {
            this.conditionName = conditionName;
        }
    }
}
